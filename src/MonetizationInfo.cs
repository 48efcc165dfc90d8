/// <summary>
/// Carries a monetization message, its option labels, a shop title and description, and item-info
/// and cost arrays. All are set by the constructor and read back through getters. The getters
/// return the same array instances that were passed in, and GetOptionNum throws if the labels were
/// passed as null.
/// </summary>
public class MonetizationInfo
{
  private string message;
  private string[] monetizationOptionLabels;
  private string shopTitle;
  private string shopDescription;
  private string[] actualItemInfo;
  private string[] actualCost;

  public MonetizationInfo(string message, string[] optionLabels, string shopTitle, string shopDescription,
                            string[] actualItemInfo, string[] actualCost)
  {
    this.message = message;
    this.monetizationOptionLabels = optionLabels;
    this.shopTitle = shopTitle;
    this.shopDescription = shopDescription;
    this.actualItemInfo = actualItemInfo;
    this.actualCost = actualCost;
  }

  public int GetOptionNum()
  {
    return monetizationOptionLabels.Length;
  }

  public string GetMonetizationMessage()
  {
    return message;
  }

  public string[] GetOptionLabels()
  {
    return monetizationOptionLabels;
  }

  public string GetShopTitle()
  {
    return shopTitle;
  }

  public string GetShopDescription()
  {
    return shopDescription;
  }

  public string[] GetActualItemInfo()
  {
    return actualItemInfo;
  }

  public string[] GetActualCost()
  {
    return actualCost;
  }
}
