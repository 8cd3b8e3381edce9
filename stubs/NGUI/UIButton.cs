// Stand-in for NGUI's UIButton: the click handlers and the sprite shown at rest.
using System.Collections.Generic;
using UnityEngine;

public class UIButton : MonoBehaviour
{
	public List<EventDelegate> onClick = new List<EventDelegate>();
	public string normalSprite;

	/// <summary>The click message the UI camera sends to the pressed widget; a disabled button ignores it.</summary>
	public void OnClick()
	{
		if (enabled) EventDelegate.Execute(onClick);
	}
}
