/*
 * Decodes fixed-width symbols bit by bit through a binary tree of adaptive bit models, either most
 * significant bit first or least significant bit first.
 */
namespace SevenZip.Compression.RangeCoder
{
  struct BitTreeDecoder
  {
    BitDecoder[] Models;
    int NumBitLevels;
    public BitTreeDecoder(int numBitLevels)
    {
      NumBitLevels = numBitLevels;
      // Nodes use indexes 1 to 2^n - 1 and slot 0 stays unused; for n = 3 the array has 8 slots.
      Models = new BitDecoder[1 << numBitLevels];
    }
    public void Init()
    {
      for (uint i = 1; i < (1 << NumBitLevels); i++)
        Models[i].Init();
    }
    public uint Decode(Decoder rangeDecoder)
    {
      uint m = 1;
      for (int bitIndex = NumBitLevels; bitIndex > 0; bitIndex--)
        m = (m << 1) + Models[m].Decode(rangeDecoder);
      // m ends in 2^n to 2^(n+1) - 1, so subtracting 2^n drops the leading marker bit. For n = 2
      // and bits 1, 0: m goes 1, 3, 6, giving 6 - 4 = 2.
      return m - ((uint)1 << NumBitLevels);
    }
    public uint ReverseDecode(Decoder rangeDecoder)
    {
      uint m = 1;
      uint symbol = 0;
      for (int bitIndex = 0; bitIndex < NumBitLevels; bitIndex++)
      {
        uint bit = Models[m].Decode(rangeDecoder);
        m <<= 1;
        m += bit;
        // The first bit read becomes the lowest bit of symbol.
        symbol |= (bit << bitIndex);
      }
      return symbol;
    }
    /// <summary>
    /// Like the instance version, but over a shared model array, with the tree rooted at startIndex
    /// + 1.
    /// </summary>
    public static uint ReverseDecode(BitDecoder[] Models, uint startIndex,
        Decoder rangeDecoder, int NumBitLevels)
    {
      uint m = 1;
      uint symbol = 0;
      for (int bitIndex = 0; bitIndex < NumBitLevels; bitIndex++)
      {
        uint bit = Models[startIndex + m].Decode(rangeDecoder);
        m <<= 1;
        m += bit;
        symbol |= (bit << bitIndex);
      }
      return symbol;
    }
  }
}
