/*
 * Lazily builds and caches shared communication settings: unmanaged serial and radio structs and a
 * managed SerialPort. Each getter creates its object on the first call and returns the cached one
 * afterwards.
 */
using System.IO.Ports;

public class ChannelLevel
{

    public static unsafe ComSettings* ComSettings;
    public static unsafe ConfigRadio* ConfigurationRadio;

    public static byte[] SendBuffer;
    private static SerialPort ComPort;

    public static unsafe ComSettings* GetComSettings()
    {
        if (ComSettings == null)
        {
            ComSettings = (ComSettings*)Module1.@new(16u);
            if (ComSettings != null)
            {
                // These defaults match what GetComPort passes to its SerialPort (COM1, 9600 baud,
                // 8 data bits), though that port is not built from this struct.
                ComSettings->ComNumber = 1;
                ComSettings->BaudRate = 9600;
                ComSettings->Parity = 0;
                ComSettings->DataBit = 8;
                ComSettings->StopBit = 0;
                ComSettings->FlowCtl = 0;
            }

            ComSettings->CommPortName = (char*)Module1.@new(76u);
        }
        return ComSettings;
    }

    public static unsafe ConfigRadio* GetConfigurationRadio()
    {
        if (ConfigurationRadio == null)
        {

            ConfigurationRadio = Module1.InitConfigRadio((ConfigRadio*)Module1.@new(24u), 434000u, (RadioPower)0u, (TAirBaud)1);
        }
        return ConfigurationRadio;
    }

    public static SerialPort GetComPort()
    {
        if (ComPort == null)
        {
            ComPort = new SerialPort("COM1", 9600, Parity.None, 8, StopBits.One);
            // SendBuffer is only allocated here, so it stays null until GetComPort has run once.
            SendBuffer = new byte[180];
        }

        return ComPort;
    }

}
