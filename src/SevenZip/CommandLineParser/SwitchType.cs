/*
 * Kinds of command-line switch forms, numbered from zero in declared order.
 */
namespace SevenZip.CommandLineParser
{
  public enum SwitchType
  {
    Simple,
    PostMinus,
    LimitedPostString,
    UnLimitedPostString,
    PostChar
  }
}
