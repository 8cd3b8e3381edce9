using UnityEngine;

public class Building : MonoBehaviour {

	public UITexture mainTexture;
	
	// Use this for initialization
	void Start () {
		// This overwrites whatever was assigned in the inspector with this object's own texture.
		mainTexture = GetComponent<UITexture>();
	}
	
	// Update is called once per frame
	void Update () {
	}
}
