/*
 * Drives a group of flying coin objects reachable through the static Instance set in Awake. Start
 * records each coin's local position and rotation. HiddenCoinFly deactivates the group and puts
 * every coin back at those recorded values, so the next ShowCoinFly starts again from the same
 * pose.
 */
using UnityEngine;

public class CoinArray : MonoBehaviour 
{
	public static CoinArray Instance;
	public GameObject[] coins;
	int coinCount;
	bool soundPlayed=false;
	public Vector3[] coinsLocalPosition;
	public Quaternion[] coinsLocalRotation;

	void Awake()
	{
		Instance=this;
	}
	void Start () 
	{
		coinCount=coins.Length;
		coinsLocalPosition=new Vector3[coinCount];
		coinsLocalRotation=new Quaternion[coinCount];
		
		for(int i=0;i<coinCount;i++)
		{
			coinsLocalPosition[i]=coins[i].transform.localPosition;
			coinsLocalRotation[i]=coins[i].transform.localRotation;
		}
	}
	void Update()
	{
		
	}
	public void HiddenCoinFly()
	{
		gameObject.SetActive(false);
		// Before Start runs, coinCount is zero and this loop restores nothing.
		for(int i=0;i<coinCount;i++)
		{
			coins[i].transform.localPosition=coinsLocalPosition[i];
			coins[i].transform.localRotation=coinsLocalRotation[i];
		}
	}
	public void ShowCoinFly()
	{
		SoundManager.Instance.PlaySound(Sound.CoinFly);
		gameObject.SetActive(true);
	}
	public void addCoin()
	{
		SoundManager.Instance.PlaySound(Sound.CoinIncrease);
		UpMenu.Instance.addCoinAfterFlyAnimation(Global.CoinArrayFlyTime);
	}
}
