/*
 * Exposes the wheel background sprite through a static Instance assigned in Awake.
 */
using UnityEngine;

public class WheelBg : MonoBehaviour
{
    public static WheelBg Instance;

    public UISprite wheelBgSprite;

    private void Awake()
    {
        Instance = this;
    }

    void Start () 
    {
	    
	}
	
	void Update () 
    {
	
	}
}
