/*
 * Assigns jackpot icon sprites: index 0 becomes WILD and indexes 1 to 8 become OBJECT1 to OBJECT8.
 */
using UnityEngine;

public class JackpotManager : MonoBehaviour {
    public UISprite[] JackpotIcons;
    public static JackpotManager Instance = null;

    void Awake()
    {
        Instance = this;
    }

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public void UpdateJackpotIcons()
    {
        // The count is fixed at nine, so JackpotIcons needs at least nine entries.
        for(int i=0;i<9;i++)
        {
            if(i==0)
            {
                JackpotIcons[i].spriteName = "WILD";
            }
            else
                JackpotIcons[i].spriteName = "OBJECT" + i;
        }
    }
}
