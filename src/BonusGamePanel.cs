/*
 * A notice panel frames each bonus round and registers itself as the static Instance in Awake.
 * PlayBonusGame shows the intro message for 2 seconds, then hands control to
 * BonusGameManager.PreStartBonusGame. EndBonusGame shows the result with Share and OK buttons.
 * After 120 seconds or an OK click, it returns to the main game through PreEndBonusGame. Share
 * cancels that timer and posts a Facebook feed entry whose callback loads the previous scene.
 */
using System;
using System.Collections;
using UnityEngine;
using System.Collections.Generic;

public class BonusGamePanel : MonoBehaviour {
    public GameObject NoticePanel;
    public UILabel Message;
    public GameObject ShareButton;
    public GameObject OkButton;
    public static BonusGamePanel Instance;

    private string endMessage;

    void Awake() {
        Instance = this;
    }

    void Start() {
        RegistListner();
    }

    void Update() {
    }

    public void PlayBonusGame(string message) {
        Message.text = message;
        StartCoroutine(PreStartBonusGameEnumerator());
        this.Message.height = 510;
        this.Message.transform.localPosition = new Vector3(-379, -140);
        ShareButton.SetActive(false);
        OkButton.SetActive(false);
    }

    public void EndBonusGame(string message) {
        this.endMessage = message;
        Message.text = this.endMessage;
        // Started by name because StopCoroutine with a string, as ClickHandler uses, only stops
        // coroutines that were started by that name.
        StartCoroutine("PreEndBonusGameEnumerator");
        this.Message.height = 378;
        this.Message.transform.localPosition = new Vector3(-379, -74);
        ShareButton.SetActive(true);
        OkButton.SetActive(true);
    }

    IEnumerator PreStartBonusGameEnumerator() {
        NoticePanel.SetActive(true);
        yield return new WaitForSeconds(2);
        NoticePanel.SetActive(false);
        BonusGameManager.Instance.PreStartBonusGame();
    }

    IEnumerator PreEndBonusGameEnumerator() {
        NoticePanel.SetActive(true);
        // The result stays up for 120 seconds unless a button ends it sooner.
        yield return new WaitForSeconds(120);
        NoticePanel.SetActive(false);
        BonusGameManager.Instance.PreEndBonusGame();
    }

    void RegistListner() {
        // Both buttons share one handler, which tells them apart by object identity.
        UIEventListener.Get(ShareButton).onClick = ClickHandler;
        UIEventListener.Get(OkButton).onClick = ClickHandler;
    }

    void ClickHandler(GameObject gameObj) {
        if (gameObj == ShareButton) {
            StopCoroutine("PreEndBonusGameEnumerator");

            FacebookUIHelper.Instance.FeedAsync(false, FeedType.BonusWin, string.Empty, "SHARE", null, null, (bool result) => {
                // Loads the previous scene whatever the post result is.
                SceneManager.LoadScene(SceneManager.PreviousScene);
            }, 0, string.Empty,
            "http://apps.facebook.com/YOUR_FACEBOOK_APP_ID/?refer=kingblingfeed&fbid=YOUR_FACEBOOK_APP_ID",
            string.Format("You won {0} chips!", Global.ConvertToString(BonusGameManager.Instance.GetBonusWinCredits())),
                    "Friends: Join me to catch the king and earn chips for each other – No limit!", 
                    string.Empty,
                    "http://203.0.113.10:8090/facebook/postpicture/1200x630/slots.png");
        }

        if (gameObj == OkButton) {
            this.Message.text = this.endMessage;
            StartCoroutine("PreEndBonusGameEnumerator");
            this.Message.height = 378;
            this.Message.transform.localPosition = new Vector3(-379, -74);
            ShareButton.SetActive(true);
            OkButton.SetActive(true);
            // Hides the notice only while the target scene is one of the two bonus scenes.
            if (SceneManager.TargetScene.SceneName.Equals("SpinnerGame") || SceneManager.TargetScene.SceneName.Equals("BoxesGame")) {
                NoticePanel.SetActive(false);
            }
            BonusGameManager.Instance.PreEndBonusGame();
        }
    }
}
