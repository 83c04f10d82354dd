/*
 * Keeps a flat shadow at a fixed height under its parent, shifted along the sun direction every
 * frame.
 */
using UnityEngine;

[System.Serializable]
public class ShipShadow : MonoBehaviour
{
	public virtual void Start()
	{
        transform.localEulerAngles = new Vector3(90, 0, 0);
	}
	
	public virtual void Update ()
	{
		Vector3 p = transform.parent.position;
		
		p += Weather.sunDir * 1.5f;
		
		p.y = -0.1f;
		
		transform.position = p;
	}

    public virtual void Main() {}
}
