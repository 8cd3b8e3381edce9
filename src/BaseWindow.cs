/*
 * Base behaviour for UI windows. Unity's OnEnable calls the overridable EnableNow hook each time
 * the window becomes active, and HideWindow deactivates the window's object.
 */
using UnityEngine;
using System.Collections.Generic;

public class BaseWindow : MonoBehaviour{

	private int childCount;
	private List<UIButton> ListBtn = new List<UIButton>();
	private BaseWindow oldWindow;
	private int oldIndex;
	public List<UIButton> getListBtn()
	{
		if(ListBtn.Count >=1  && childCount != getAllChildCount())
		{
		}
		return ListBtn;
	}
	private int getAllChildCount()
	{
		return gameObject.GetComponentsInChildren<Transform>().Length;
	}

	void OnEnable()
	{
		EnableNow ();
	}

	public virtual void EnableNow(){
		
	}
	public virtual void HideWindow()
	{
		gameObject.SetActive(false);
	}
}
