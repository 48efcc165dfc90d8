using System;
using System.Text;
using System.IO;

namespace SevenZip
{
  class DataErrorException : ApplicationException
  {
    public DataErrorException() : base("Data Error") { }
  }

  class InvalidParamException : ApplicationException
  {
    public InvalidParamException() : base("Invalid Parameter") { }
  }

  public interface ICodeProgress
  {
    void SetProgress(Int64 inSize, Int64 outSize);
  };

  public interface ICoder
  {
    void Code(Stream inStream, Stream outStream,
        Int64 inSize, Int64 outSize, ICodeProgress progress);
  };

  /// <summary>
  /// Provides the fields that represent properties idenitifiers for compressing.
  /// </summary>
  public enum CoderPropID
  {
    /// <summary>
    /// Specifies default property.
    /// </summary>
    DefaultProp = 0,
    /// <summary>
    /// Specifies size of dictionary.
    /// </summary>
    DictionarySize,
    /// <summary>
    /// Specifies size of memory for PPM*.
    /// </summary>
    UsedMemorySize,
    /// <summary>
    /// Specifies order for PPM methods.
    /// </summary>
    Order,
    /// <summary>
    /// Specifies Block Size.
    /// </summary>
    BlockSize,
    /// <summary>
    /// Specifies number of postion state bits for LZMA (0 &lt;= x &lt;= 4).
    /// </summary>
    PosStateBits,
    /// <summary>
    /// Specifies number of literal context bits for LZMA (0 &lt;= x &lt;= 8).
    /// </summary>
    LitContextBits,
    /// <summary>
    /// Specifies number of literal position bits for LZMA (0 &lt;= x &lt;= 4).
    /// </summary>
    LitPosBits,
    /// <summary>
    /// Specifies number of fast bytes for LZ*.
    /// </summary>
    NumFastBytes,
    /// <summary>
    /// Specifies match finder. LZMA: "BT2", "BT4" or "BT4B".
    /// </summary>
    MatchFinder,
    /// <summary>
    /// Specifies number of match finder cycles.
    /// </summary>
    MatchFinderCycles,
    /// <summary>
    /// Specifies number of passes.
    /// </summary>
    NumPasses,
    /// <summary>
    /// Specifies number of algorithm.
    /// </summary>
    Algorithm,
    /// <summary>
    /// Specifies number of threads.
    /// </summary>
    NumThreads,
    /// <summary>
    /// Specifies mode with end marker.
    /// </summary>
    EndMarker,
  };

  public interface ISetDecoderProperties
  {
    void SetDecoderProperties(byte[] properties);
  }

  public interface IWriteCoderProperties
  {
    void WriteCoderProperties(Stream outStream);
  }

  public interface ISetCoderProperties
  {
    void SetCoderProperties(CoderPropID[] propIDs, object[] properties);
  }
}
