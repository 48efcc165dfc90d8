/*
 * Fills and shows a five-item shop window and handles its close and go-to-shop buttons. Callers
 * pass a title, a message and two five-element arrays to ShowSpecifiedInfo, which writes them into
 * the labels and activates the window. The click handler hides the window again and, for the
 * go-to-shop button, opens the pay window from the down menu.
 */
using UnityEngine;

public class MonetizationShopManager : MonoBehaviour
{
    public GameObject MonetizationShopWindow;
    public UILabel myShopTitle;
    public UILabel myShopMessage;

    public GameObject myWindowCloseBtn;

    public UILabel mItemInfo1;
    public UILabel mItemInfo2;
    public UILabel mItemInfo3;
    public UILabel mItemInfo4;
    public UILabel mItemInfo5;

    public GameObject mBuyingButton1;
    public GameObject mBuyingButton2;
    public GameObject mBuyingButton3;
    public GameObject mBuyingButton4;
    public GameObject mBuyingButton5;

    public GameObject myGoToShopBtn;
    public static MonetizationShopManager Instance = null;

    void Awake()
    {
        Instance = this;
    }

    // Use this for initialization
    void Start()
    {
        RegistListner();
    }

    // Update is called once per frame
    void Update()
    {

    }

    void HideMonetizationShopWindow()
    {
        MonetizationShopWindow.SetActive(false);
    }
    
    /// <summary>
    /// Both arrays must have exactly five entries. On a mismatch it only logs an error and leaves
    /// that set of labels unchanged, and the window is still shown.
    /// </summary>
    public void ShowSpecifiedInfo(string title, string description, string[] itemInfos, string[] cost)
    {
        myShopTitle.text = title;
        myShopMessage.text = description;

        if (itemInfos.Length == 5)
        {
            mItemInfo1.text = itemInfos[0];
            mItemInfo2.text = itemInfos[1];
            mItemInfo3.text = itemInfos[2];
            mItemInfo4.text = itemInfos[3];
            mItemInfo5.text = itemInfos[4];
        }
        else
        {
            Logger.LogError("The length of itemInfos should be 5.");
        }

        if (cost.Length == 5 ) {
            // Each cost goes to a child named costMoney under its buy button; the lookup is by
            // name, so that child must keep this exact name in the scene.
            mBuyingButton1.transform.Find("costMoney").GetComponent<UILabel>().text = cost[0];
            mBuyingButton2.transform.Find("costMoney").GetComponent<UILabel>().text = cost[1];
            mBuyingButton3.transform.Find("costMoney").GetComponent<UILabel>().text = cost[2];
            mBuyingButton4.transform.Find("costMoney").GetComponent<UILabel>().text = cost[3];
            mBuyingButton5.transform.Find("costMoney").GetComponent<UILabel>().text = cost[4];
        }
        else
        {
            Logger.LogError("The length of cost should be 5.");
        }

        MonetizationShopWindow.SetActive(true);
    }
        
    void ClickHandler(GameObject button)
    {
        if (button == myWindowCloseBtn)
        {
            HideMonetizationShopWindow();
        }
        else if(button == myGoToShopBtn)
        {
            // Hides this window first so it does not stay open behind the pay window.
            HideMonetizationShopWindow();
            DownMenu.Instance.ShowPayWindow();
        }
    }

    void RegistListner()
    {
        UIEventListener.Get(myWindowCloseBtn).onClick = ClickHandler;
        UIEventListener.Get(mBuyingButton1).onClick = ClickHandler;
        UIEventListener.Get(mBuyingButton2).onClick = ClickHandler;
        UIEventListener.Get(mBuyingButton3).onClick = ClickHandler;
        UIEventListener.Get(mBuyingButton4).onClick = ClickHandler;
        UIEventListener.Get(mBuyingButton5).onClick = ClickHandler;
        UIEventListener.Get(myGoToShopBtn).onClick = ClickHandler;
    }
}
