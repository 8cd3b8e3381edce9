// Stand-in for EasyFont's EasyFontTextMesh: keeps the text the mesh would render.
using UnityEngine;

public class EasyFontTextMesh : MonoBehaviour
{
	public string Text { get; set; }
}
