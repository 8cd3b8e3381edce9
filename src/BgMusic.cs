using UnityEngine;

public class BgMusic : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
		// Keeps this object alive across scene loads so the music carries on.
		DontDestroyOnLoad(gameObject);
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
