/*
 * Switches a pay-table window between its pay-lines and jackpot views and can hand over to the
 * shop. Start wires four buttons, two on each view, to one click handler, which picks the view
 * from the button that was pressed. Awake exposes the last awakened component through the static
 * Instance.
 */
using UnityEngine;

public class payTable : MonoBehaviour
{
  public GameObject payLinesBtnInPayLines;
  public GameObject jackpotBtnInPayLines;

  public GameObject payLinesBtnInJackpot;
  public GameObject jackpotBtnInJackpot;

  public static payTable Instance = null;

  private void Awake()
  {

    Instance = this;
  }

  void Start()
  {
    RegistListner();
  }

  public void showPayLines()
  {
    payLinesBtnInPayLines.gameObject.SetActive(true);
    payLinesBtnInJackpot.gameObject.SetActive(false);
  }

  public void showjackPot()
  {
    payLinesBtnInPayLines.gameObject.SetActive(false);
    payLinesBtnInJackpot.gameObject.SetActive(true);
  }

  public void showShop(bool isPayForFriend = false)
  {
    // Records whether the purchase is for a friend, hides both view objects and raises the global
    // flag that shows the shop window.
    PayHelper.IsPayForFriend = isPayForFriend;
    payLinesBtnInPayLines.gameObject.SetActive(false);
    payLinesBtnInJackpot.gameObject.SetActive(false);
    Global.isShowShopWindow = true;
  }

  void ClickHandler(GameObject button)
  {
    if (button == payLinesBtnInPayLines || button == payLinesBtnInJackpot)
    {
      showPayLines();
    }
    else if (button == jackpotBtnInPayLines || button == jackpotBtnInJackpot)
    {
      showjackPot();
    }
  }

  private void RegistListner()
  {
    // Assignment replaces any onClick handler these objects already had instead of adding to it.
    UIEventListener.Get(payLinesBtnInPayLines).onClick = ClickHandler;
    UIEventListener.Get(jackpotBtnInPayLines).onClick = ClickHandler;
    UIEventListener.Get(payLinesBtnInJackpot).onClick = ClickHandler;
    UIEventListener.Get(jackpotBtnInJackpot).onClick = ClickHandler;
  }

  void Update()
  {

  }

}
