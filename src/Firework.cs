using UnityEngine;

public class Firework : MonoBehaviour {

	public GameObject left;
	public GameObject middle;
	public GameObject right;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void Stop () {
	
		// Deactivating this object also hides all its children until Play.
		gameObject.SetActive (false);
	}
	
	public void Play () {
		
		gameObject.SetActive (true);
	}
}
