/*
 * Turns a steering wheel model and sets the ship's stern from its angle each frame, unless input
 * is locked or the player is in a base or town. Input precedence is the right latch, then the left
 * latch, then accelerometer tilt, then dragging the wheel by touch or mouse together with the A
 * and D keys; with none of these the wheel eases back to 0. KeepRight and KeepLeft toggle the
 * latches, and UpdateMaterials lights the matching arrow.
 */
using UnityEngine;

[System.Serializable]
public class koloSterowe : MonoBehaviour
{
	public Camera pCamera;
	public Transform kolo;
	public Vector3 point;
	public Vector3 startPoint;
	public bool drag;
	public float angle;
	public bool hasPoint = false;
	public float maxAngle = 90;
	public Material matGreenArrow;
	public Material matGrayArrow;
	public Renderer[] arrows;
	private bool right;
	private bool left;

	public virtual void Start()
	{
		point = transform.position + Vector3.up;
	}

	public virtual void KeepRight()
	{
		// Pressing either side while any latch is on releases both rather than switching sides.
		if( right || left )
		{
			left = false;
			right = false;
		}
		else right = true;

		UpdateMaterials();
	}

	public virtual void KeepLeft()
	{
		if( right || left )
		{
			left = false;
			right = false;
		}
		else left = true;

		UpdateMaterials();
	}

	public virtual void UpdateMaterials()
	{
		// arrows[1] shows the right latch and arrows[0] the left one.
		if( right )
			arrows[1].material = matGreenArrow;
		else
			arrows[1].material = matGrayArrow;

		if( left )
			arrows[0].material = matGreenArrow;
		else
			arrows[0].material = matGrayArrow;
	}

	public virtual void Update()
	{
		bool accelerometerSteer = MUI_data.Get( eCheck.steering_accelerometer );
		if( !LockGameInput.IsLockedInputKeys() && !Player.IsInBaseOrTown() )
		{
			if( right )
			{
				angle = Mathf.Lerp( angle, -maxAngle, Time.deltaTime * 5 );
			}
			else if( left )
			{
				angle = Mathf.Lerp( angle, maxAngle, Time.deltaTime * 5 );
			}
			else if( accelerometerSteer )
			{
				// Tilt is scaled and clamped to ±1: acceleration.x 0.1 at sensitivity 1 gives 0.4,
				// a target of -36° when maxAngle is 90.
				angle = Mathf.Lerp( angle, -maxAngle * Mathf.Clamp( Input.acceleration.x * 4 * MUI_data.GetAccelerometerSensitivity(), -1, 1 ), Time.deltaTime * 2 );
			}
			else
            {
                FindPoint();
                if (hasPoint)
       			{
					if (!drag)
					{
						startPoint = point;
						drag = true;
					}
					else
					{
						Vector3 v1 = startPoint - transform.position;
						Vector3 v2 = point - transform.position;
						// The sign of the cross product's z picks the turn direction and the angle
						// between successive hit points is added; startPoint then advances, so
						// each frame adds only its own motion.
						float turn = Vector3.Cross( v1, v2 ).z;
						if (turn>0)
							angle = Mathf.Min(angle + Vector3.Angle(v1, v2), maxAngle);
						else angle = Mathf.Max(angle - Vector3.Angle(v1, v2), -maxAngle);
						startPoint = point;
					}
				}
				else drag = false;

				if( Input.GetKey( KeyCode.A ) )
				{
					angle = Mathf.Min( angle + 80 * Time.deltaTime, maxAngle );
					// Marking drag keeps the wheel from easing back to center while a key is held.
					drag = true;
				}

				if( Input.GetKey( KeyCode.D ) )
				{
					angle = Mathf.Max( angle - 80 * Time.deltaTime, -maxAngle );
					drag = true;
				}

				if( !drag )
					angle = Mathf.Lerp( angle, 0, Time.deltaTime * 3 );
			}

			kolo.localEulerAngles=new Vector3(kolo.localEulerAngles.x,kolo.localEulerAngles.y,angle);
			if( ShipControl.GetShip() )
				ShipControl.GetShip().SetStern( -angle / 2.25f );
		}
	}

	public virtual void FindPoint()
	{
		hasPoint=false;
		// Touches are checked first; the mouse is only a fallback when no touch hits the wheel.
		for (int i=0; i<Input.touchCount; i++)
			if (CastRay(Input.GetTouch(i).position))
				return;

		if (Input.GetMouseButton(0)) if (CastRay(Input.mousePosition))
		{
		
		}
	}

	public virtual bool CastRay(Vector2 pos)
	{
		Ray ray=pCamera.ScreenPointToRay(pos);
		RaycastHit hit=new RaycastHit();
		// Only hits on kolo's own object within 10 units count.
		if (Physics.Raycast(ray,out hit,10) && hit.collider.gameObject==kolo.gameObject)
		{
			point=hit.point;
			hasPoint=true;
			return true;
		}
		return false;
	}
}
