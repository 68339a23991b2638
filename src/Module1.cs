using System.IO.Ports;
using System.Resources;
using System.Runtime.InteropServices;

/// <summary>
/// Helpers behind ChannelLevel's shared settings blocks, and the project's string table.
/// </summary>
public static class Module1
{
    private static readonly ResourceManager Strings = new ResourceManager("RadioDriver.Strings", typeof(Module1).Assembly);

    /// <summary>
    /// A raw unmanaged block of size bytes, as C++'s operator new gives it. The shared settings
    /// live as long as the process, so nothing frees it.
    /// </summary>
    public static unsafe void* @new(uint size)
    {
        return (void*)Marshal.AllocHGlobal((int)size);
    }

    /// <summary>
    /// Fills the radio settings block. The network ID starts at 12345, which stands for "no network ID".
    /// </summary>
    public static unsafe ConfigRadio* InitConfigRadio(ConfigRadio* config, uint frequency, RadioPower power, TAirBaud airBaud)
    {
        config->Frequency = frequency;
        config->Power = power;
        config->AirBaud = airBaud;
        config->NetworkId = 12345;
        return config;
    }

    public static unsafe void SetFrequency(ConfigRadio* config, uint frequency)
    {
        config->Frequency = frequency;
    }

    public static unsafe uint GetFrequency(ConfigRadio* config)
    {
        return config->Frequency;
    }

    public static unsafe void SetNetworkId(ConfigRadio* config, ushort networkId)
    {
        config->NetworkId = networkId;
    }

    public static unsafe ushort GetNetworkId(ConfigRadio* config)
    {
        return config->NetworkId;
    }

    /// <summary>
    /// Applies the settings block to the port, whose name COM&lt;ComNumber&gt; is also written into
    /// CommPortName.
    /// </summary>
    public static unsafe void ApplyComSettings(ComSettings* settings, SerialPort port)
    {
        string name = "COM" + settings->ComNumber;
        for (int i = 0; i < name.Length; i++)
        {
            settings->CommPortName[i] = name[i];
        }
        settings->CommPortName[name.Length] = '\0';
        port.PortName = name;
        port.BaudRate = settings->BaudRate;
        port.Parity = (Parity)settings->Parity;
        port.DataBits = settings->DataBit;
        port.StopBits = new[] { StopBits.One, StopBits.OnePointFive, StopBits.Two }[settings->StopBit];
        port.Handshake = (Handshake)settings->FlowCtl;
    }

    public static string GetCaption(int id)
    {
        return Strings.GetString(id.ToString());
    }
}
