/*
 * Plain value record that pairs an episode, an icon type and a slot symbol with the names of its
 * large image, its null-state image and two win-frame images.
 */
using System;
using UnityEngine;

public struct LargeIconDefinition
{
	public int EpisodeNumber;

	public IconTypes Type;

	public SlotsConstants.Symbols Symbol;

	public string ImageName_Large;

	public string ImageName_Large_Null;

	public string IconWinFrameName;

	public string IconWinFrameName_Default;

	/// <summary>
	/// Each argument is copied unchanged into the field with the same stem, and no name is checked
	/// or defaulted.
	/// </summary>
	public LargeIconDefinition(int EpisodeNumber_val, IconTypes Type_val, SlotsConstants.Symbols Symbol_val, string ImageName_Large_val, string ImageName_Large_Null_val, string IconWinFrameName_val, string IconWinFrameName_Default_val)
	{
		this.EpisodeNumber = EpisodeNumber_val;
		this.Type = Type_val;
		this.Symbol = Symbol_val;
		this.ImageName_Large = ImageName_Large_val;
		this.ImageName_Large_Null = ImageName_Large_Null_val;
		this.IconWinFrameName = IconWinFrameName_val;
		this.IconWinFrameName_Default = IconWinFrameName_Default_val;
	}
}
