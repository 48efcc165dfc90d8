using UnityEngine;

/// <summary>
/// The Navigation scene's controller: the intro slides. It opens on Global.CurrentSlidePage, marks
/// the page on viewPointGroup's dots, and NextBtn pages on. After the last page, or on SkipBtn, it
/// returns: into the level Global.currentLevelIndex when entered from the level's tutorial panel
/// (Global.IsNomalEnter false), else to the scene it came from.
/// </summary>
public class NavigationController : MonoBehaviour
{
    public GameObject[] Slides;
    public GameObject NextBtn;
    public GameObject SkipBtn;

    private int mPage;
    private Scene mPreviousScene;

    void Start()
    {
        mPreviousScene = SceneManager.PreviousScene;
        UIEventListener.Get(NextBtn).onClick = go => ShowPage(mPage + 1);
        UIEventListener.Get(SkipBtn).onClick = go => Return();
        ShowPage(Global.CurrentSlidePage);
    }

    private void ShowPage(int page)
    {
        if (page > Slides.Length)
        {
            Return();
            return;
        }
        mPage = page;
        Global.CurrentSlidePage = page;
        for (int i = 0; i < Slides.Length; i++)
        {
            Slides[i].SetActive(i == page - 1);
        }
        viewPointGroup.Instance.setViewNum(page);
    }

    private void Return()
    {
        Global.CurrentSlidePage = Constants.SlidePage.Page1;
        if (!Global.IsNomalEnter && Global.currentLevelIndex > 0)
        {
            Global.IsNomalEnter = true;
            LevelManager.Instance.LoadLevel(Global.currentLevelIndex);
        }
        else
        {
            SceneManager.LoadScene(mPreviousScene);
        }
    }
}
