/*
 * Plays the intro movie full screen from OnGUI, then marks the first video as played, saves the
 * local account and loads the scene recorded at Start. Start and OnDestroy log funnel events.
 */
using UnityEngine;

public class MovieController : MonoBehaviour {
    bool isJumpingScene;
    Scene mPreviousScene;

    void Start() {
        FunnelHelper.CreateGAFunnelEvent(SceneManager.TargetScene.SceneName + ":start:"
            + SceneManager.PreviousScene.SceneName);

        mPreviousScene = SceneManager.PreviousScene;
    }

    void OnGUI() {
        // Once the scene load has been requested, later OnGUI calls stop here instead of playing
        // the movie again.
        if (isJumpingScene) {
            return;
        }

        if (Handheld.PlayFullScreenMovie("Intro.mp4", Color.black, FullScreenMovieControlMode.CancelOnInput, FullScreenMovieScalingMode.AspectFit)) {
            LocalUserAccount.GetInstance().IsFirstPlayVideo = false;
            LocalUserAccount.GetInstance().SyncLocalUserAccount();

            SceneManager.LoadScene(mPreviousScene);
            isJumpingScene = true;
        }
    }

    void Update() {
    }

    void OnDestroy() {
        FunnelHelper.CreateGAFunnelEvent(SceneManager.PreviousScene.SceneName + ":end:"
            + SceneManager.PrePreScene.SceneName);
    }
}
