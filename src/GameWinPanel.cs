/*
 * A win celebration panel. Awake records the coin effects' start positions, hides the panel
 * through Stop and publishes itself as the static instance. Each Play overload activates the
 * panel, writes the win into Global, lays out the credit digits and passes the win and screen
 * types to the animators. The two full overloads then run PlayEnumerator, which picks the title,
 * sets Global.CoinArrayFlyTime and turns on coin falls, fireworks and sounds. Stop restores
 * positions, halts the coroutine and deactivates the panel. Because a bonus shift works from the
 * current position, Stop must run between two bonus plays.
 */
using UnityEngine;
using System.Collections;

public class GameWinPanel : MonoBehaviour {
    public GameObject gameWinTextObject;
    public GameObject winCreditsObject;
    public CoinArray coinArray;
    public CoinDownScript coinDown;
    public CoinDownScript coinDown2;
    public Firework firework;
    public GameObject preCoin;
    public GameObject cube;
    public GameObject units;
    public GameObject tens;
    public GameObject hundreds;
    public GameObject thousands;
    public GameObject thousandsComma;
    public GameObject myriabit;
    public GameObject lac;
    /// <summary>
    /// Set by SetCreditsNum once the credits row has been placed for the highest nonzero digit, so
    /// lower digits leave the row alone. It is reset at the start of each call and, being static,
    /// is shared by all panels.
    /// </summary>
    public static bool IsEditedCreditsPosition = false;

    /// <summary>
    /// Assigned in Awake; a later Awake on another panel replaces it.
    /// </summary>
    public static GameWinPanel instance;
    /// <summary>
    /// Public, but Awake overwrites both with fixed values, so values set in the inspector are not
    /// kept. winCreditsPosition is the row's place for a six-digit amount.
    /// </summary>
    public Vector3 gameWinTextPosition;
    public Vector3 winCreditsPosition;
    private Vector3 preCoinPosition;
    private Vector3 coinDownPosition;
    private Vector3 coinDown2Position;

    void Awake() {
		winCreditsPosition = new Vector3(5100, -130);
		gameWinTextPosition = new Vector3 (5050, 116, 0);
		// The coin effects' own positions, which a bonus win shifts and Stop() restores.
		preCoinPosition = preCoin.transform.localPosition;
		coinDownPosition = coinDown.transform.localPosition;
		coinDown2Position = coinDown2.transform.localPosition;
        // Stop reads the positions recorded just above, so it must come after them.
        Stop();
        instance = this;
    }

    private void Start() {
    }

    /// <summary>
    /// Hides all six digit sprites by setting alpha to zero, then shows every digit from the
    /// highest nonzero one down. The row moves 50 units left of winCreditsPosition for each missing
    /// leading digit. Example: 4071 gives digits 0,0,4,0,7,1. The thousands branch shows 4 and
    /// moves the row to x 5000, then hundreds shows 0, tens shows 7, units shows 1, and the comma
    /// appears. Only six digits fit, so 1234567 shows 234567. Zero shows no digit and leaves the
    /// row where it was.
    /// </summary>
    private void SetCreditsNum(int winCredits) {
        IsEditedCreditsPosition = false;
        units.gameObject.GetComponent<UISprite>().color = new Color(1, 1, 1, 0);
        this.tens.gameObject.GetComponent<UISprite>().color = new Color(1, 1, 1, 0);
        this.hundreds.gameObject.GetComponent<UISprite>().color = new Color(1, 1, 1, 0);
        this.thousands.gameObject.GetComponent<UISprite>().color = new Color(1, 1, 1, 0);
        this.myriabit.gameObject.GetComponent<UISprite>().color = new Color(1, 1, 1, 0);
        this.lac.gameObject.GetComponent<UISprite>().color = new Color(1, 1, 1, 0);

        int unit = winCredits % 10;
        int tens = (winCredits / 10) % 10;
        int hundreds = (winCredits / 100) % 10;
        int thousands = (winCredits / 1000) % 10;
        int myriabit = (winCredits / 10000) % 10;
        int lac = (winCredits / 100000) % 10;

        // The comma is toggled through enabled rather than alpha, so the hiding above does not
        // touch it.
        thousandsComma.GetComponent<UISprite>().enabled = (winCredits >= 1000);

        if (lac != 0) {
            this.lac.gameObject.GetComponent<UISprite>().color = new Color(1, 1, 1, 1);
            this.lac.gameObject.GetComponent<UISprite>().spriteName = lac + "";
            winCreditsObject.gameObject.transform.localPosition = winCreditsPosition;
            IsEditedCreditsPosition = true;
        }
        if (lac != 0 || myriabit != 0) {
            this.myriabit.gameObject.GetComponent<UISprite>().color = new Color(1, 1, 1, 1);
            this.myriabit.gameObject.GetComponent<UISprite>().spriteName = myriabit + "";
            if(!IsEditedCreditsPosition){
                winCreditsObject.gameObject.transform.localPosition = new Vector3 (winCreditsPosition.x - 50, winCreditsPosition.y, winCreditsPosition.z);
                IsEditedCreditsPosition = true;
            }
        }
        if (lac != 0 || myriabit != 0 || thousands != 0) {
            this.thousands.gameObject.GetComponent<UISprite>().color = new Color(1, 1, 1, 1);
            this.thousands.gameObject.GetComponent<UISprite>().spriteName = thousands + "";
            if(!IsEditedCreditsPosition){
                winCreditsObject.gameObject.transform.localPosition = new Vector3 (winCreditsPosition.x - 100, winCreditsPosition.y, winCreditsPosition.z);
                IsEditedCreditsPosition = true;
            }
        }
        if (lac != 0 || myriabit != 0 || thousands != 0 || hundreds != 0) {
            this.hundreds.gameObject.GetComponent<UISprite>().color = new Color(1, 1, 1, 1);
            this.hundreds.gameObject.GetComponent<UISprite>().spriteName = hundreds + "";
            if(!IsEditedCreditsPosition){
                winCreditsObject.gameObject.transform.localPosition = new Vector3 (winCreditsPosition.x - 150, winCreditsPosition.y, winCreditsPosition.z);
                IsEditedCreditsPosition = true;
            }
        }
        if (lac != 0 || myriabit != 0 || thousands != 0 || hundreds != 0 || tens != 0) {
            this.tens.gameObject.GetComponent<UISprite>().color = new Color(1, 1, 1, 1);
            this.tens.gameObject.GetComponent<UISprite>().spriteName = tens + "";
            if(!IsEditedCreditsPosition){
                winCreditsObject.gameObject.transform.localPosition = new Vector3 (winCreditsPosition.x - 200, winCreditsPosition.y, winCreditsPosition.z);
                IsEditedCreditsPosition = true;
            }
        }
        if (lac != 0 || myriabit != 0 || thousands != 0 || hundreds != 0 || tens != 0 || unit != 0) {
            this.units.gameObject.GetComponent<UISprite>().color = new Color(1, 1, 1, 1);
            this.units.gameObject.GetComponent<UISprite>().spriteName = unit + "";
            if(!IsEditedCreditsPosition){
                winCreditsObject.gameObject.transform.localPosition = new Vector3 (winCreditsPosition.x - 250, winCreditsPosition.y, winCreditsPosition.z);
                IsEditedCreditsPosition = true;
            }
        }
    }

    /// <summary>
    /// Only starts the coin array: it sets no digits and does not run PlayEnumerator. SetGameWin
    /// receives Global.WinCreditText, the amount already stored there, rather than a new amount.
    /// </summary>
    public void PlayCoinFlying(WinType winType, bool showCoinFly) {
        gameObject.SetActive(true);
        Global.SetGameWin(winType, Global.WinCreditText);
        Global.setScreenType();
        // 6 * 15 = 90, the same fly time PlayEnumerator gives a NormalWin.
        Global.CoinArrayFlyTime = 6 * 15;

        coinArray.gameObject.SetActive(showCoinFly);
        coinArray.GetComponent<Animator>().SetInteger("GameWinType", (int)winType);
        coinArray.GetComponent<Animator>().SetInteger("ScreenType", Global.ScreenType);
    }

    public void Play(WinType winType, int winCredits, bool showCoinFly) {
        gameObject.SetActive(true);
        Global.SetGameWin(winType, winCredits);
        Global.setScreenType();
        // Digits come from Global.WinCreditText as SetGameWin left it, not straight from
        // winCredits.
        SetCreditsNum(Global.WinCreditText);
        this.winCreditsObject.SetActive(true);

        coinArray.gameObject.SetActive(showCoinFly);
        coinArray.GetComponent<Animator>().SetInteger("GameWinType", (int)winType);
        coinArray.GetComponent<Animator>().SetInteger("ScreenType", Global.ScreenType);
        gameWinTextObject.GetComponent<Animator>().SetInteger("GameWinType", (int)winType);
        cube.GetComponent<Animator>().SetInteger("ScreenType", Global.ScreenType);

        // Started by name so that Stop's StopCoroutine("PlayEnumerator") can end it.
        StartCoroutine("PlayEnumerator");
    }

    /// <summary>
    /// Same as the overload above, except that showWinCredits decides whether the credits row is
    /// shown; SpinnerGame's FixPosition passes false.
    /// </summary>
    public void Play(WinType winType, bool showWinCredits, int winCredits, bool showCoinFly) {
        gameObject.SetActive(true);
        Global.SetGameWin(winType, winCredits);
        Global.setScreenType();
        SetCreditsNum(Global.WinCreditText);
        this.winCreditsObject.SetActive(showWinCredits);

        coinArray.gameObject.SetActive(showCoinFly);
        coinArray.GetComponent<Animator>().SetInteger("GameWinType", (int)winType);
        coinArray.GetComponent<Animator>().SetInteger("ScreenType", Global.ScreenType);
        gameWinTextObject.GetComponent<Animator>().SetInteger("GameWinType", (int)winType);
        cube.GetComponent<Animator>().SetInteger("ScreenType", Global.ScreenType);

        StartCoroutine("PlayEnumerator");
    }

    /// <summary>
    /// Shows only the digits for winCredits and hides the coin; Global and PlayEnumerator are left
    /// alone.
    /// </summary>
    public void Play(int winCredits) {
        gameObject.SetActive(true);
        SetCreditsNum(winCredits);
        preCoin.gameObject.SetActive(false);
        winCreditsObject.GetComponent<Animator>().SetInteger("GameWinType", 0);
    }

    IEnumerator PlayEnumerator() {
        // The title and timing follow SpinResult.Instance, not the winType given to Play. HugeWin
        // shows the title at 1.5 scale and BigWin at 1. Other types shrink it to near zero, so it
        // stays active but cannot be seen.
        if(SpinResult.Instance.WinType == WinType.HugeWin){
            this.gameWinTextObject.gameObject.GetComponent<UISprite>().spriteName = "HugeWin";
            this.gameWinTextObject.gameObject.transform.localScale = new Vector3(1.5f, 1.5f, 1);
        } else if(SpinResult.Instance.WinType == WinType.BigWin) {
            this.gameWinTextObject.gameObject.GetComponent<UISprite>().spriteName = "BigWin";
            this.gameWinTextObject.gameObject.transform.localScale = new Vector3(1f, 1f, 1);
        } else if (SpinResult.Instance.WinBonus){
			// For a bonus, the coin effects and credits row shift left from where they are. Stop()
			// puts them back.
			Vector3 PreCoinLocalPosition = this.preCoin.gameObject.transform.localPosition;
			Vector3 coinDownLocalPosition = this.coinDown.gameObject.transform.localPosition;
			Vector3 coinDown2LocalPosition = this.coinDown2.gameObject.transform.localPosition;
			this.preCoin.gameObject.transform.localPosition = new Vector3(PreCoinLocalPosition.x - 300, PreCoinLocalPosition.y, PreCoinLocalPosition.z);
			this.coinDown.gameObject.transform.localPosition = new Vector3(coinDownLocalPosition.x - 300, coinDownLocalPosition.y, coinDownLocalPosition.z);
			this.coinDown2.gameObject.transform.localPosition = new Vector3(coinDown2LocalPosition.x - 300, coinDown2LocalPosition.y, coinDown2LocalPosition.z);

			this.gameWinTextObject.gameObject.GetComponent<UISprite>().spriteName = string.Empty;
            this.gameWinTextObject.gameObject.transform.localScale = new Vector3(0.00001f, 0.00001f, 0.00001f);
            // Moves the credits row 200 units left of its current x, but takes y and z from
            // winCreditsPosition.
            this.winCreditsObject.gameObject.transform.localPosition = new Vector3(winCreditsObject.gameObject.transform.localPosition.x - 200, winCreditsPosition.y, winCreditsPosition.z);
        }else{
            this.gameWinTextObject.gameObject.transform.localScale = new Vector3(0.00001f, 0.00001f, 1);
        }

        // Fly time per type: NoWin 0, NormalWin 90, BigWin and HugeWin 270; other types keep
        // whatever value Global already holds.
        switch (SpinResult.Instance.WinType) {
            case WinType.NoWin: {
                    Global.CoinArrayFlyTime = 0; break;
                }
            case WinType.NormalWin: {
                    Global.CoinArrayFlyTime = 90; break;
                }
            case WinType.BigWin:
            case WinType.HugeWin: {
                    Global.CoinArrayFlyTime = 270; break;
                }
            default: break;
        }
		// A bonus always ends with a fly time of 270, whatever its win type.
		if (SpinResult.Instance.WinBonus) {
			Global.CoinArrayFlyTime = 270;
		}

        // Small and normal wins hide the coin falls. BigWin shows them and plays the falling-coins
        // sound 2 seconds later, and HugeWin adds fireworks and their sound. Other types change
        // nothing here.
        switch (SpinResult.Instance.WinType) {
            case WinType.SmallWin:
            case WinType.NormalWin: {
                    coinDown.gameObject.SetActive(false);
                    coinDown2.gameObject.SetActive(false);
                    firework.Stop();
                    break;
                }
            case WinType.BigWin: {
                    coinDown.gameObject.SetActive(true);
                    coinDown2.gameObject.SetActive(true);
                    firework.Stop();
                    yield return new WaitForSeconds(2f);
                    SoundManager.Instance.PlaySound(Sound.BigHugeWinCoinsFall, false);
                    break;
                }
            case WinType.HugeWin: {
                    coinDown.gameObject.SetActive(true);
                    coinDown2.gameObject.SetActive(true);
                    firework.Play();
                    yield return new WaitForSeconds(2f);
                    SoundManager.Instance.PlaySound(Sound.BigHugeWinCoinsFall, false);
                    SoundManager.Instance.PlaySound(Sound.HugeWinFireworks, 1.5f);
                    break;
                }
        }
		// Runs after the switch on its own test, so its 2-second wait adds to any wait the switch
		// made.
		if (SpinResult.Instance.WinBonus) {
			coinDown.gameObject.SetActive(true);
			coinDown2.gameObject.SetActive(true);
            firework.Stop();
            yield return new WaitForSeconds(2f);
			SoundManager.Instance.PlaySound(Sound.BigHugeWinCoinsFall, false);
        }
        // preCoin appears only after all the waits; a Stop before then leaves it as it was.
        preCoin.gameObject.SetActive(true);
    }

    public void Stop() {
        // The title and credits row return to the fixed Awake values, and the coin effects return
        // to the positions recorded in Awake, which undoes the bonus shifts.
        this.gameWinTextObject.gameObject.transform.localPosition = gameWinTextPosition;
        this.winCreditsObject.gameObject.transform.localPosition = winCreditsPosition;
        this.preCoin.gameObject.transform.localPosition = preCoinPosition;
        this.coinDown.gameObject.transform.localPosition = coinDownPosition;
        this.coinDown2.gameObject.transform.localPosition = coinDown2Position;
        // Halts a PlayEnumerator that is still waiting, so its later sounds and effects do not
        // fire.
        StopCoroutine("PlayEnumerator");
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Fireworks only: the panel is activated but no Play state is set. StopFireWork deactivates
    /// the whole panel.
    /// </summary>
    public void PlayFireWork() {
        gameObject.SetActive(true);
        firework.Play();
    }

    public void StopFireWork() {
        firework.Stop();
        gameObject.SetActive(false);
    }

    void Update() {
    }
}
