using UnityEngine;

// The story task chain: Player.task is the number of the current task. Later events key on it
// (towns can be lost from task 30, bases besieged from task 42).
[System.Serializable]
public class TaskManager
{
	// A ship was captured by boarding: that completes the current task and the next one begins.
	public static void SolveAbordage()
	{
		Player.task++;
		Debug.Log("Task solved by boarding, next task " + Player.task);
	}
}
