using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// The king's speech bubble. ShowKingBubble pops the words up beside the king, keeps them for a
/// time that grows with their length, then shrinks the bubble away and calls onClosed (the king
/// stays paused until then). It shares the king panel's sorting order so it draws level with him.
/// </summary>
public class BubbleManager : MonoBehaviour
{
    /// <summary>
    /// The side the bubble's tail points to. The art points right; Left mirrors the background.
    /// </summary>
    public enum Orientation
    {
        Left,
        Right
    }

    public static BubbleManager Instance;

    public GameObject KingBubble;
    public UILabel Words;
    public UISprite Background;

    public float MinShowSeconds = 2f;
    public float SecondsPerCharacter = 0.05f;
    public float ScaleSeconds = 0.2f;

    private Vector3 mDefaultPosition;
    private Vector3 mKingBubblePosition;
    private Action mOnClosed;

    public bool IsBubbleShowing
    {
        get { return KingBubble.activeSelf; }
    }

    void Awake()
    {
        Instance = this;
        mDefaultPosition = KingBubble.transform.localPosition;
        mKingBubblePosition = mDefaultPosition;
        KingBubble.SetActive(false);
    }

    public void ShowKingBubble(string words, Action onClosed, Orientation orientation)
    {
        ShowKingBubble(words, onClosed, default(Vector3), orientation);
    }

    /// <summary>
    /// A zero position means the king's bubble position (see SetKingBubblePosition).
    /// </summary>
    public void ShowKingBubble(string words, Action onClosed, Vector3 position, Orientation orientation)
    {
        Show(words, position, orientation);
        mOnClosed = onClosed;
        KingBubble.transform.localScale = Vector3.zero;
        StartCoroutine(ShowAndClose(MinShowSeconds + words.Length * SecondsPerCharacter));
    }

    /// <summary>
    /// Shows the words at full size with no timer; they stay until the bubble is hidden.
    /// </summary>
    public void ShowKingBubbleImmediately(string words, Vector3 position, Orientation orientation)
    {
        Show(words, position, orientation);
        mOnClosed = null;
    }

    /// <summary>
    /// Hides the bubble at once without calling its onClosed.
    /// </summary>
    public void HideKingBubble()
    {
        StopAllCoroutines();
        mOnClosed = null;
        KingBubble.SetActive(false);
    }

    /// <summary>
    /// Shrinks the bubble away, then calls onHidden instead of the bubble's onClosed. With no
    /// bubble showing, onHidden is called at once.
    /// </summary>
    public void HideBubbleAnimated(Action onHidden)
    {
        StopAllCoroutines();
        mOnClosed = null;
        if (IsBubbleShowing)
        {
            StartCoroutine(ShrinkAndHide(onHidden));
        }
        else if (onHidden != null)
        {
            onHidden();
        }
    }

    public void SetSortingOrder(int sortingOrder)
    {
        GetComponent<UIPanel>().sortingOrder = sortingOrder;
    }

    public void SetKingBubblePosition(Vector3 position)
    {
        mKingBubblePosition = position;
    }

    public void ResetKingBubblePosition()
    {
        mKingBubblePosition = mDefaultPosition;
    }

    private void Show(string words, Vector3 position, Orientation orientation)
    {
        StopAllCoroutines();
        Words.text = words;
        KingBubble.transform.localPosition = position == default(Vector3) ? mKingBubblePosition : position;
        Background.transform.localScale = new Vector3(orientation == Orientation.Left ? -1 : 1, 1, 1);
        KingBubble.transform.localScale = Vector3.one;
        KingBubble.SetActive(true);
    }

    private IEnumerator ShowAndClose(float showSeconds)
    {
        yield return Scale(0, 1);
        yield return new WaitForSeconds(showSeconds);
        Action onClosed = mOnClosed;
        mOnClosed = null;
        yield return ShrinkAndHide(onClosed);
    }

    private IEnumerator ShrinkAndHide(Action onHidden)
    {
        yield return Scale(1, 0);
        KingBubble.SetActive(false);
        if (onHidden != null)
        {
            onHidden();
        }
    }

    private IEnumerator Scale(float from, float to)
    {
        float elapsed = 0;
        while (elapsed < ScaleSeconds)
        {
            float scale = Mathf.Lerp(from, to, elapsed / ScaleSeconds);
            KingBubble.transform.localScale = new Vector3(scale, scale, 1);
            elapsed += Time.deltaTime;
            yield return null;
        }
        KingBubble.transform.localScale = new Vector3(to, to, 1);
    }
}
