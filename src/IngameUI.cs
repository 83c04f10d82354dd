using UnityEngine;

/// <summary>
/// The in-game UI; visible while at least one is active.
/// </summary>
[System.Serializable]
public class IngameUI : MonoBehaviour
{
	static int visible;
	
	public virtual void OnEnable ()
	{
		visible++;
	}
	
	public virtual void OnDisable ()
	{
		visible--;
	}
	
	public static bool IsVisible ()
	{
		return visible > 0;
	}
}
