using System.Collections;
using UnityEngine;

/// <summary>
/// The Loading scene's controller. Every scene change passes through here (SceneManager.LoadScene):
/// for MainGame it loads the current level's bundles and waits for the mandatory ones, showing the
/// progress, then it loads SceneManager.TargetScene.
/// </summary>
public class LoadingController : MonoBehaviour
{
    public UILabel ProgressLabel;

    IEnumerator Start()
    {
        SceneManager.CurrentScene = new Scene("Loading");
        // One frame on Loading, so RestHelper.Update records the interval of the scene left.
        yield return null;
        Scene target = SceneManager.TargetScene;
        if (target.SceneName == "MainGame")
        {
            Global.LoadScenePercentage = 0f;
            ResourcesManager.Instance.OnUpdateLoadingProcess = ShowProgress;
            LevelManager.Instance.LoadCurrentLevelResources();
            while (!ResourcesManager.Instance.IsAllMandatoryResourcesLoaded())
            {
                yield return null;
            }
            ResourcesManager.Instance.OnUpdateLoadingProcess = null;
        }

        SceneManager.CurrentScene = target;
        Application.LoadLevel(target.SceneName);
    }

    void ShowProgress(float percentage)
    {
        ProgressLabel.text = string.Format("Loading {0:0}%", percentage);
    }
}
