using UnityEngine;

/// <summary>
/// One town house built from the block's inactive parts: a ground floor (with a door when doors),
/// floorMin..floorMax upper floors (some with a balcony when balcony), a roof, and end walls on
/// the sides named by the bits of side (1 left, 2 right, 4 back, 8 front), all scaled by scale.
/// </summary>
[System.Serializable]
public class HouseGenerator : MonoBehaviour
{
	public int floorMin;
	public int floorMax = 2;
	public int side;
	public float scale = 1;
	public bool balcony;
	public bool doors;
	public GameObject ground;
	public GameObject floor;
	public GameObject roof;
	public GameObject balconyPart;
	public GameObject door;
	public GameObject sideWall;
	public float floorHeight = 3;
	// Half the length (x) and depth (z) of a house at scale 1.
	public Vector2 halfSize = new Vector2(3.5f, 2.5f);

	public virtual void Init()
	{
		int floors = Random.Range(floorMin, floorMax + 1);
		Part(ground, Vector3.zero, 0);
		if (doors)
			Part(door, new Vector3(0, 0, halfSize.y), 0);
		float y = floorHeight;
		for (int i = 0; i < floors; i++, y += floorHeight)
		{
			Part(floor, new Vector3(0, y, 0), 0);
			if (balcony && Random.Range(0, 2) > 0)
				Part(balconyPart, new Vector3(0, y, halfSize.y), 0);
		}
		Part(roof, new Vector3(0, y, 0), 0);
		Vector3[] at = { new Vector3(-halfSize.x, 0, 0), new Vector3(halfSize.x, 0, 0), new Vector3(0, 0, -halfSize.y), new Vector3(0, 0, halfSize.y) };
		float[] turn = { -90, 90, 180, 0 };
		for (int b = 0; b < 4; b++)
			if ((side & (1 << b)) != 0)
				for (float h = 0; h < y; h += floorHeight)
					Part(sideWall, at[b] + Vector3.up * h, turn[b]);
		transform.localScale = Vector3.one * scale;
	}

	void Part(GameObject template, Vector3 pos, float yaw)
	{
		if (!template)
			return;
		GameObject g = (GameObject)Instantiate(template);
		g.transform.parent = transform;
		g.transform.localPosition = pos;
		g.transform.localRotation = Quaternion.Euler(0, yaw, 0);
		g.transform.localScale = Vector3.one;
		g.SetActive(true);
	}
}
