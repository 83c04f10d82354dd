using UnityEngine;

// The description box for a ship item, with the ship's stats.
[System.Serializable]
public class IAPItemDescriptionShip : IAPItemDescription
{
	public TextMesh sails;
	public TextMesh hull;
	public TextMesh cargo;
	public TextMesh crew;
	public TextMesh cannons;
	public TextMesh speed;
	public TextMesh sideSpeed;
	public TextMesh deadAngle;
}
