/*
 * Configures the UIRoot, UIPanel and UIWidget on this GameObject once, in Start, for a fixed
 * 1920×1200 design size. The settings differ when Global.IsWebPlayer is true. Each step does
 * nothing if its component is missing, so the script can sit on objects that carry any subset of
 * the three.
 */
using UnityEngine;

public class PlatformViewAdapter : MonoBehaviour {

	const int ScreenWidth = 1920;
	const int ScreenHeight = 1200;

	bool isWebPlayer;

	// Use this for initialization
	void Start () {
		isWebPlayer = Global.IsWebPlayer;
		UpdateUIRootSettings ();
		UpdateUIPanelSettings ();
		UpdateAnchorsSettings ();
	}
	
	// Update is called once per frame
	void Update () {

	}

	void UpdateUIRootSettings ()
	{
		UIRoot uiRoot = GetComponent<UIRoot> ();
		if (uiRoot != null) {
			uiRoot.manualWidth = ScreenWidth;
			uiRoot.manualHeight = ScreenHeight;
			uiRoot.fitWidth = true;
			// Fitting height as well as width applies only in the web player; elsewhere only width
			// is fitted, so the height follows the screen's aspect ratio.
			uiRoot.fitHeight = isWebPlayer;

			if(isWebPlayer)
			{
				uiRoot.scalingStyle = UIRoot.Scaling.Constrained;
				uiRoot.UpdateScale(true);
			}
		}
	}

	void UpdateUIPanelSettings ()
	{
		UIPanel uiPanel = GetComponent <UIPanel> ();
		if (uiPanel != null)
		{
			if (isWebPlayer)
			{
				uiPanel.clipping = UIDrawCall.Clipping.SoftClip;
				uiPanel.clipSoftness = new Vector2 (0, 0);
				uiPanel.baseClipRegion = new Vector4 (0, 0, ScreenWidth, ScreenHeight);
			}
			else
			{
				uiPanel.clipping = UIDrawCall.Clipping.None;
			}
		}
	}

	void UpdateAnchorsSettings ()
	{
		UIWidget uiWidget = GetComponent <UIWidget> ();
		// Replacing each anchor with a fresh AnchorPoint detaches the widget from its anchors, and
		// zeroing localPosition then centres it.
		if (uiWidget != null && isWebPlayer)
		{
			uiWidget.leftAnchor = new UIRect.AnchorPoint ();
			uiWidget.rightAnchor = new UIRect.AnchorPoint ();
			uiWidget.topAnchor = new UIRect.AnchorPoint ();
			uiWidget.bottomAnchor = new UIRect.AnchorPoint ();
			transform.localPosition = new Vector3 (0, 0);
		}
	}
}
