using UnityEngine;

/// <summary>
/// The boxes bonus game (scene BoxesGame, level 4): after the BonusGamePanel notice the player
/// picks one of three boxes and wins the credits in it. Runs through BonusGameManager and
/// GamePlayer.SetBonusWin as SpinnerGame does, and keeps the pick in Global.setThreeBoxesResult.
/// </summary>
public class BoxesGameController : MonoBehaviour
{
    public GameObject LeftBox;
    public GameObject MiddleBox;
    public GameObject RightBox;

    /// <summary>
    /// The prize in the picked box is drawn from these.
    /// </summary>
    private int[] boxNums = new[] { 100, 200, 600 };

    void Start()
    {
        BonusGameManager.Instance.PlayBonusGame("Pick a \nBox \nTo win big!", () =>
        {
            SetBoxesClickable(true);
        });
    }

    void SetBoxesClickable(bool clickable)
    {
        UIEventListener.VoidDelegate handler = clickable ? OnBoxClick : (UIEventListener.VoidDelegate)null;
        UIEventListener.Get(LeftBox).onClick = handler;
        UIEventListener.Get(MiddleBox).onClick = handler;
        UIEventListener.Get(RightBox).onClick = handler;
    }

    void OnBoxClick(GameObject box)
    {
        SetBoxesClickable(false);
        Global.ThreeBoxesType boxType = box == LeftBox ? Global.ThreeBoxesType.LeftBox
            : box == MiddleBox ? Global.ThreeBoxesType.MiddleBox : Global.ThreeBoxesType.RightBox;
        Global.setThreeBoxesResult(boxType, boxNums[Random.Range(0, boxNums.Length)]);

        GamePlayer.Instance.SetBonusWin(Global.ThreeBoxesResultCredits);
        BonusGameManager.Instance.EndBonusGame(string.Format("You won {0}!", Global.ThreeBoxesResultCredits), Global.ThreeBoxesResultCredits);
    }
}
