/*
 * Applies the configured sorting layer and order to the assigned renderer once, at Start.
 */
using UnityEngine;

public class ChangeDrawOrder : MonoBehaviour {

    public Renderer render;
    public int order;
	public string sortingLayer = "Default";
    void Start()
    {
		render.sortingLayerName = sortingLayer;
        render.sortingOrder = order;
    }
	
}
