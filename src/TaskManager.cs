using UnityEngine;

// The story tasks that a deed at sea completes: Player.task is the current one.
[System.Serializable]
public class TaskManager
{
	public static int abordageTask = 3; // the task "capture a ship by boarding"
	public static int abordagesSolved;

	// A ship was captured by boarding: counts it and completes the boarding task if it is current.
	public static void SolveAbordage()
	{
		abordagesSolved++;
		if (Player.task == abordageTask)
		{
			Player.task++;
			Debug.Log("Task " + abordageTask + " solved: ship captured");
		}
	}
}
