using System;
using System.IO.Ports;
using RadioDriver;

/// <summary>
/// Plays the host program's part: shows the settings dialog and prints the shared settings once it closes.
/// </summary>
static class Program
{
    [STAThread]
    static unsafe void Main()
    {
        using (var form = new MyForm())
        {
            form.ShowDialog();
        }
        SerialPort port = ChannelLevel.GetComPort();
        ComSettings* settings = ChannelLevel.GetComSettings();
        ConfigRadio* radio = ChannelLevel.GetConfigurationRadio();
        Console.WriteLine("Port: {0} at {1} baud", port.PortName, port.BaudRate);
        Console.WriteLine("Settings: COM{0} at {1} baud", settings->ComNumber, settings->BaudRate);
        Console.WriteLine("Radio: {0} kHz, network ID {1}", Module1.GetFrequency(radio), Module1.GetNetworkId(radio));
    }
}
