/*
 * Declares callback signatures for SDK initialization and for Unity being shown or hidden.
 */
using UnityEngine;

using Facebook.MiniJSON;

namespace Facebook
{
	public delegate void InitDelegate();
	public delegate void HideUnityDelegate(bool isUnityShown);
}
