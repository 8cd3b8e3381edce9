using UnityEngine;

/// <summary>
/// Message popup: ActionName shows the message and the close button calls HideWindow.
/// </summary>
public class DialogInfoManager : BaseWindow
{
	public UILabel ActionName;
}
