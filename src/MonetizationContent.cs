/// <summary>
/// Stores a message and its option labels, both given to the constructor.
/// </summary>
public class MonetizationContent {
  private string message;
  private string[] monetizationOptionLabels;

  public MonetizationContent(string message, string[] optionLabels) {
    this.message = message;
    monetizationOptionLabels = optionLabels;
  }
}
