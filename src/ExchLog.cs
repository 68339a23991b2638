/*
 * Holds a shared unmanaged character pointer and a length field.
 */
using System;

public class ExchLog
{
#pragma warning disable CS0649
    public static unsafe char* DllName;
    public static UInt32 DllNameLength;
}
