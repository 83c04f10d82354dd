using UnityEngine;

// The open-world mode: sailing freely on the world map instead of trips between ports.
[System.Serializable]
public class OpenWorld
{
	// Whether the open world is being sailed now (its generator is in the scene).
	public static bool Active()
	{
		return Player.openWorld && OpenWorldGenerator.instance;
	}

	// The location's position in miles from area 190, the map's corner that the world map's
	// picture is laid out from (see OpenWorldGenerator.Generate).
	public static Vector2 PositionFromLocation(int area)
	{
		Vector3 v = Map.GetLocationPos(area) - Map.GetLocationPos(190);
		return new Vector2(v.x, v.y);
	}
}
