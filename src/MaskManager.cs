/*
 * Shows or hides a full-screen mask object at a chosen opacity. Transparency bytes 0–255 become
 * alpha 0–1, so 140 gives about 0.55 and 213 about 0.84.
 */
using UnityEngine;

public class MaskManager : MonoBehaviour 
{

	public static MaskManager Instance;
	public GameObject AllMask;
	
	public static readonly byte LevelGreetingTransparency = 213;
	public static readonly byte KingRandomRunTransparency = 140;
	public static readonly byte CommonTransparency = 140;

	void Awake()
	{
		Instance = this;
	}

	void Start () 
	{
	
	}
	
	void Update () 
	{
	
	}
	
	public void ShowMask(byte transparency)
	{
		AllMask.SetActive(true);
		SetMaskTransparency(transparency);
	}
	
	public void HideMask()
	{
		AllMask.SetActive(false);		
	}

	/// <summary>
	/// Only alpha changes; the sprite's red, green and blue are kept.
	/// </summary>
	void SetMaskTransparency(byte transparency)
	{
		Color colorRGB = AllMask.GetComponent<UISprite>().color;
		AllMask.GetComponent<UISprite>().color = new Color(colorRGB.r, colorRGB.g, colorRGB.b, transparency/255f);	
	}
}
