/*
 * Shows the friends whose help is still pending, one cloned row per entry. In the StrikeBackKing
 * scene the list opens at start, and closing it returns to the previous scene. In other scenes it
 * opens on request behind a mask, and closing only hides it. Each rebuild destroys the old rows
 * first, so repeated calls do not pile up duplicates.
 */
using System;
using System.Linq;
using UnityEngine;

public class FriendHelpManager : MonoBehaviour
{
    public static FriendHelpManager Instance;
    
    public GameObject CloseButton;
    public UITable ScrollTable;
    public GameObject HelpFriendInfoRowTemplate;
    public GameObject EnterMyCasino;
    public GameObject ExplainLabel;
    public GameObject CongratulationLabel;
    private bool mIsInStrikeBackScene;

    public GameObject Main;
    void Awake()
    {
        Instance = this;
        // The scene is checked once in Awake. The flag decides whether the list opens at start,
        // whether it gets a mask and what closing does.
        mIsInStrikeBackScene = SceneManager.TargetScene.SceneName.Equals("StrikeBackKing");
    }

    void Start()
    {
        // The template is moved under this object and hidden, so ScrollTable only ever holds
        // cloned rows.
        HelpFriendInfoRowTemplate.transform.parent = transform;
        HelpFriendInfoRowTemplate.SetActive(false);

        if (mIsInStrikeBackScene)
        {
            ShowHelpFriendInfoList();
        }

        RegistListener();
    }


    // Update is called once per frame
    void Update()
    {
    }

    public void ClearHelpFriendInfo()
    {
        var helpFriendRows = ScrollTable.transform.GetComponentsInChildren<HelpFriendInfoRow>();
        if (helpFriendRows != null && helpFriendRows.Any())
        {
            foreach (var helpFriendRow in helpFriendRows)
            {
                // Rows are destroyed immediately so the table is empty before new rows are added
                // in the same call.
                DestroyImmediate(helpFriendRow.gameObject, true);
            }
        }
    }

    public void ShowHelpFriendInfoList()
    {
        if (!mIsInStrikeBackScene)
        {
            MaskManager.Instance.ShowMask(MaskManager.KingRandomRunTransparency);
        }
        
        Main.SetActive(true);

        ClearHelpFriendInfo();
        
        // Only entries not marked Done are listed. When none are left, the congratulation text
        // replaces the explanation.
        var helpMeList = User.HelpMeList.Where(info => !info.Done);
        if (!helpMeList.Any())
        {
            CongratulationLabel.SetActive(true);
            ExplainLabel.SetActive(false);
            return;
        }
        CongratulationLabel.SetActive(false);
        ExplainLabel.SetActive(true);
        foreach (var helpFriendInfo in helpMeList)
        {
            var helpFriendRow = Instantiate(HelpFriendInfoRowTemplate).GetComponent<HelpFriendInfoRow>();
            if (helpFriendRow != null)
            {
                helpFriendRow.gameObject.SetActive(true);
                helpFriendRow.gameObject.transform.parent = ScrollTable.transform;
                // Scale is reset after reparenting so each row takes the table's scale.
                helpFriendRow.gameObject.transform.localScale = new Vector3(1, 1, 1);
                helpFriendRow.UpdateTime.text = helpFriendInfo.InfoUpdateTime;
                helpFriendRow.FriendName.text = helpFriendInfo.UserFullName;
                helpFriendRow.HelpFriendInfo = helpFriendInfo;
            }
        }
        // Lays out the newly added rows in the table.
        ScrollTable.Reposition();
    }

    private void RegistListener()
    {
        // EnterMyCasino may be unassigned and is then skipped. CloseButton is always wired.
        if (EnterMyCasino != null)
        {
            UIEventListener.Get(EnterMyCasino).onClick = ClickHandler;
        }
        UIEventListener.Get(CloseButton).onClick = ClickHandler;
    }

    private void ClickHandler(GameObject gameObj)
    {
        if (gameObj == EnterMyCasino)
        {
            EnterCasino();
        }
        else if (gameObj == CloseButton)
        {
            if (mIsInStrikeBackScene)
            {
                EnterCasino();
            }
            else
            {
                Main.SetActive(false);
                MaskManager.Instance.HideMask();
            }
        }
    }


    private void EnterCasino()
    {
        SceneManager.LoadScene(SceneManager.PreviousScene);
    }
}
