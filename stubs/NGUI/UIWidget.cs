// Stand-in for NGUI's UIWidget: the colour and alpha a widget would draw with (no renderer).
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public Color color = Color.white;

	public float alpha
	{
		get { return color.a; }
		set { color = new Color(color.r, color.g, color.b, value); }
	}
}
