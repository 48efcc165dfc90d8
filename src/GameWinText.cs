using UnityEngine;
//the text showing the credits to be won
public class GameWinText : MonoBehaviour
{
    public GameObject GameWinCredits;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    //show current win line credits
    public void Play()
    {
        // Shows the whole win text object.
        gameObject.SetActive(true);
    }

    //clear up
    public void Stop()
    {
        gameObject.SetActive(false);
    }

    //hide the credits numbers
    public void HideGameWinCredits()
    {
        // Hides only the credits number; the rest of the text object stays as it is.
        GameWinCredits.SetActive(false);
    }
}
