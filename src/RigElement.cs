using UnityEngine;

/// <summary>
/// A sail (or yard) of a ship's rig; the bow segment is the front sail group, main and stern the
/// back one. The ship shows it while its group is set and not shot away.
/// </summary>
[System.Serializable]
public class RigElement : MonoBehaviour
{
	public RigSegment segment = RigSegment.main;

	public virtual void SetSail(bool set, float condition)
	{
		if (renderer)
			renderer.enabled = set && condition > 0.05f;
	}
}
