using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// The scrolling episode map in Pre. Episode tiles sit in a row under Content, IconSpacing apart,
/// with episode 1 centred at Content's starting position. MoveIconToCenter slides Content so the
/// given episode is centred; the map's arrow buttons step it by one.
/// </summary>
public class PreScrollView : MonoBehaviour
{
    public static PreScrollView Instance;

    public Transform Content;
    public float IconSpacing = 420f;
    public float MoveSeconds = 0.3f;

    /// <summary>
    /// The episode (1 to 10) now at the centre.
    /// </summary>
    public int currentLevelIndex = 1;

    private Vector3 mFirstIconPosition;
    private Vector3 mTargetPosition;

    void Awake()
    {
        Instance = this;
        mFirstIconPosition = Content.localPosition;
    }

    /// <summary>
    /// Indices past either end stop at the first or last episode. Taps on tiles are ignored while
    /// the map moves (Global.isPreIconsMoving).
    /// </summary>
    public void MoveIconToCenter(int episodeIndex)
    {
        currentLevelIndex = Math.Max(1, Math.Min(Global.EpisodeName.Length, episodeIndex));
        mTargetPosition = mFirstIconPosition - new Vector3((currentLevelIndex - 1) * IconSpacing, 0, 0);

        StopCoroutine("MoveContent");
        StartCoroutine("MoveContent");
    }

    private IEnumerator MoveContent()
    {
        Global.isPreIconsMoving = true;
        Vector3 from = Content.localPosition;
        float elapsed = 0;
        while (elapsed < MoveSeconds)
        {
            float t = elapsed / MoveSeconds;
            Content.localPosition = new Vector3(Mathf.Lerp(from.x, mTargetPosition.x, t), from.y, from.z);
            elapsed += Time.deltaTime;
            yield return null;
        }
        Content.localPosition = mTargetPosition;
        Global.isPreIconsMoving = false;
    }
}
