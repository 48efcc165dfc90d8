/*
 * EnabledEmit activates the object of the referenced coinDown; the other methods do nothing.
 */
using UnityEngine;

public class CoinDownScript : MonoBehaviour 
{
	public CoinDownScript coinDown;
	void Start () 
	{
	
	}
	public void EnabledEmit()
	{
		
		coinDown.gameObject.SetActive(true);
	}
	void Update () 
	{
	
	}
	public void HideGameWinCredits()
	{
	}
}
