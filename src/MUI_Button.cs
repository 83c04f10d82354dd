using UnityEngine;

/// <summary>
/// A UI button: when clicked (and enabled) it sends its function, with its param if one was set,
/// to its target object.
/// </summary>
[System.Serializable]
public class MUI_Button : MonoBehaviour
{
	public GameObject target;
	public string function = string.Empty;
	public object param;
	public bool hasParam;
	public bool buttonEnabled = true;
	// A window's close button hides its window when clicked.
	public GameObject closeWindow;
	
	public virtual void MUI_SetGameObject (GameObject go)
	{
		target = go;
	}
	
	public virtual void MUI_SetFunction (string f)
	{
		function = f;
	}
	
	public virtual void MUI_SetParam (object p)
	{
		param = p;
		hasParam = true;
	}
	
	// The shop's buttons are sent "SetParam" under this name.
	public virtual void SetParam (object p)
	{
		MUI_SetParam (p);
	}
	
	public virtual void SetEnabled (bool on)
	{
		buttonEnabled = on;
	}
	
	public virtual void Click ()
	{
		if (!buttonEnabled)
			return;
		if (closeWindow)
			closeWindow.SetActive (false);
		if (!target || function.Length == 0)
			return;
		if (hasParam)
			target.SendMessage (function, param);
		else
			target.SendMessage (function);
	}
}
