// Stand-in for NGUI's UICamera: remembers the widget that was last pressed (set by whoever feeds the UI input).
using UnityEngine;

public class UICamera : MonoBehaviour
{
	public static GameObject selectedObject;
}
