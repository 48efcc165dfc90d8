/// <summary>
/// Holds four unsigned 32-bit words, A to D, as a plain mutable value type.
/// </summary>
struct ABCDStruct
{
    public uint A;
    public uint B;
    public uint C;
    public uint D;
}
