using System.IO;

namespace SevenZip.Compression.RangeCoder
{
  /// <summary>
  /// LZMA range decoder state: the current range and code, read from the stream a byte at a time.
  /// </summary>
  public class Decoder
  {
    const uint kTopValue = 1 << 24;

    public uint Range;
    public uint Code;
    Stream Stream;

    /// <summary>
    /// Starts on a stream: the code is its first five bytes, the range is full.
    /// </summary>
    public void Init(Stream stream)
    {
      Stream = stream;
      Code = 0;
      Range = 0xFFFFFFFF;
      for (int i = 0; i < 5; i++)
        Code = (Code << 8) | (byte)Stream.ReadByte();
    }

    /// <summary>
    /// Keeps the range above 2^24 by shifting in one more byte of code.
    /// </summary>
    public void Normalize()
    {
      if (Range < kTopValue)
      {
        Code = (Code << 8) | (byte)Stream.ReadByte();
        Range <<= 8;
      }
    }
  }
}
