/*
 * Freezes and resumes game time through Time.timeScale, except in multiplayer; destruction always
 * resumes time.
 */
using UnityEngine;

[System.Serializable]
public class Pause : MonoBehaviour
{
	public virtual void PauseOn()
	{
		if (!MultiplayerGame.instance)
			Time.timeScale = 0;
	}
	
	public virtual void PauseOff()
	{
		if (!MultiplayerGame.instance)
			Time.timeScale = 1;
	}
	
	public virtual void OnDestroy() 
	{
		PauseOff();
	}
}
