/// <summary>
/// Radio module settings in the raw 24-byte block of ChannelLevel.GetConfigurationRadio.
/// </summary>
public struct ConfigRadio
{
    // In kHz: 434000 is channel 4.
    public uint Frequency;
    public RadioPower Power;
    public TAirBaud AirBaud;
    public ushort NetworkId;
}

/// <summary>Transmit power level code of the radio module.</summary>
public enum RadioPower
{
}

/// <summary>Air data rate code of the radio module.</summary>
public enum TAirBaud
{
}
