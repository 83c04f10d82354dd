using UnityEngine;

// The description box of the shop; init* hold the first measured sizes (-1 until measured).
[System.Serializable]
public class IAPItemDescription
{
	public GameObject group;
	public GameObject bkg;
	public GameObject button;
	public GameObject buttonDisabled;
	public TextMesh name;
	public TextMesh descr;
	public float initLineSize = -1;
	public float initBkgScale = -1;
	public float initBkgPos = -1;
}
