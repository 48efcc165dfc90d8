/*
 * Shows or hides its own game object as a panel and stores itself in the static instance during
 * Awake; a click on menuCloseBtn hides it.
 */
using UnityEngine;

public class Menu : MonoBehaviour {

  public static Menu instance;
  public GameObject menuCloseBtn;

  void Awake() {
    RegistListner();
    instance = this;
  }

  public void Play() {
    gameObject.SetActive(true);
  }

  public void Stop() {
    gameObject.SetActive(false);
  }
	// Use this for initialization
	void Start () {
	
	}

  private void RegistListner() {
    UIEventListener.Get(menuCloseBtn).onClick = ClickHandler;
  }

  private void ClickHandler(GameObject button) {
    if(button == menuCloseBtn) {
      Stop();
    }
  }
	// Update is called once per frame
	void Update () {
	
	}
}
