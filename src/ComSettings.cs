using System.Runtime.InteropServices;

/// <summary>
/// Serial port settings in the raw 16-byte block of ChannelLevel.GetComSettings: the port number at
/// byte 0 and the baud rate at bytes 4 to 7, where MyForm.SetSettings writes them. Parity, stop bits
/// and flow control hold the codes of the Win32 port settings (0 is no parity, one stop bit, no flow
/// control).
/// </summary>
[StructLayout(LayoutKind.Explicit, Size = 16)]
public unsafe struct ComSettings
{
    [FieldOffset(0)] public byte ComNumber;
    [FieldOffset(1)] public byte Parity;
    [FieldOffset(2)] public byte DataBit;
    // Stop bits in the low four bits and flow control in the high four, so that the name pointer
    // still fits in the block where pointers take 8 bytes.
    [FieldOffset(3)] private byte StopBitFlowCtl;
    [FieldOffset(4)] public int BaudRate;
    [FieldOffset(8)] public char* CommPortName;

    public byte StopBit
    {
        get { return (byte)(StopBitFlowCtl & 0x0F); }
        set { StopBitFlowCtl = (byte)((StopBitFlowCtl & 0xF0) | (value & 0x0F)); }
    }

    public byte FlowCtl
    {
        get { return (byte)(StopBitFlowCtl >> 4); }
        set { StopBitFlowCtl = (byte)((StopBitFlowCtl & 0x0F) | (value << 4)); }
    }
}
