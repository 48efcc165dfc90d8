using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Plays a firework effect on each icon of a winning line. Copies of FireworkTemplate are made as
/// needed and reused after StopAllFireworks.
/// </summary>
public class FireworkManager : MonoBehaviour
{
    public GameObject FireworkTemplate;

    private readonly Dictionary<UISprite, GameObject> mPlayingFireworks = new Dictionary<UISprite, GameObject>();
    private readonly Stack<GameObject> mIdleFireworks = new Stack<GameObject>();

    /// <summary>
    /// Icons that already have a firework keep it, so a line shown again on the next cycle, or an
    /// icon shared by two lines, does not get a second one.
    /// </summary>
    public void PlayFireworks(UISprite[] winningIcons)
    {
        foreach (UISprite icon in winningIcons)
        {
            if (mPlayingFireworks.ContainsKey(icon))
            {
                continue;
            }

            GameObject firework;
            if (mIdleFireworks.Count > 0)
            {
                firework = mIdleFireworks.Pop();
            }
            else
            {
                firework = Instantiate(FireworkTemplate);
                firework.transform.parent = transform;
                firework.transform.localScale = new Vector3(1, 1, 1);
            }
            firework.transform.position = icon.transform.position;
            firework.SetActive(true);
            mPlayingFireworks.Add(icon, firework);
        }
    }

    public void StopAllFireworks()
    {
        foreach (GameObject firework in mPlayingFireworks.Values)
        {
            firework.SetActive(false);
            mIdleFireworks.Push(firework);
        }
        mPlayingFireworks.Clear();
    }
}
