using UnityEngine;

/// <summary>
/// Scrolls its object by dragging: the local position is the original position plus the scroll
/// offset, kept between 0 and half the size on each axis.
/// </summary>
[System.Serializable]
public class MUI_Scroll : MonoBehaviour
{
	public Vector2 size;
	// Local units per dragged pixel.
	public float dragSpeed = 0.01f;
	Vector3 orgPos;
	Vector2 scroll;
	
	public virtual void Awake ()
	{
		orgPos = transform.localPosition;
	}
	
	public virtual void ResetOrgPos (Vector3 pos)
	{
		orgPos = pos;
		Apply ();
	}
	
	public virtual void SetSize (Vector2 s)
	{
		size = s;
	}
	
	public virtual void SetSizeMinY (float minY)
	{
		size.y = Mathf.Max (size.y, minY);
	}
	
	public virtual void ResetScroll ()
	{
		scroll = Vector2.zero;
		Apply ();
	}
	
	public virtual void Clamp ()
	{
		scroll.x = Mathf.Clamp (scroll.x, 0, Mathf.Max (0, size.x / 2));
		scroll.y = Mathf.Clamp (scroll.y, 0, Mathf.Max (0, size.y / 2));
		Apply ();
	}
	
	void Apply ()
	{
		transform.localPosition = orgPos + new Vector3 (scroll.x, scroll.y, 0);
	}
	
	public virtual void Update ()
	{
		if (!MUI_Input.drag)
			return;
		scroll += MUI_Input.vDrag * dragSpeed;
		Clamp ();
	}
}
