using UnityEngine;

/// <summary>
/// The Init scene's script. The scene also holds the objects that live across scenes; this one
/// sets the platform flag and goes on to the intro movie until it has been played once, else to
/// the map.
/// </summary>
public class InitController : MonoBehaviour
{
    void Start()
    {
        Global.IsWebPlayer = Application.platform == RuntimePlatform.WebGLPlayer;
        SceneManager.LoadScene(new Scene(LocalUserAccount.GetInstance().IsFirstPlayVideo ? "Intro" : "Pre"));
    }
}
