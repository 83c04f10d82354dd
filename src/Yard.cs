/*
 * Swings a yard about its local Y axis with the wind, for square, trapez and gafel sails. Start
 * sets a turn speed and limit for each type, randomises them slightly and holds the yard still for
 * half a second; Update accumulates the turn from how well the wind lines up with the yard's right
 * axis, clamped to ±maxAngle.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class Yard : MonoBehaviour
{
	public SailType sailType;
	private	float speed = 1f;
	private	float maxAngle = 30f;
	private	float turn = 0;

    public virtual IEnumerator Start()
	{
		if( sailType == SailType.square || sailType == SailType.trapez )
		{
			speed = 20;
			maxAngle = 25;
			RigElement rigE = (RigElement)gameObject.GetComponent(typeof(RigElement));
            // Square and trapez yards on the bow segment get no wind motion: the component
            // destroys itself.
            if (rigE)
            if (rigE.segment == RigSegment.bow)
            	Destroy(this);
			
		}
		else if( sailType == SailType.gafel )
		{
			speed = 90;
			maxAngle = 35f;
		}

		// Speed varies by ±20% and the limit by ±5%, so neighbouring yards do not move in
		// lockstep.
		speed *= Random.Range( 0.8f, 1.2f );
		float fullSpeed = speed;
		speed = 0;
		maxAngle *= Random.Range( 0.95f, 1.05f );

		yield return new WaitForSeconds( 0.5f );
		speed = fullSpeed;
	}

	public virtual void Update()
	{
		if( sailType == SailType.square || sailType == SailType.trapez )
		{
			float pow = Vector3.Dot( transform.right, Weather.windDir );
			// Example: speed 20, alignment 0.5 and a 0.02 s frame add 0.2° per frame.
			turn = Mathf.Clamp( turn + pow * Time.deltaTime * speed, -maxAngle, +maxAngle );
			transform.localEulerAngles = new Vector3( transform.localEulerAngles.x,
													  turn,
													  transform.localEulerAngles.z );
		}
		else if( sailType == SailType.gafel )
		{
			// Gafel yards turn the opposite way for the same wind.
			float pow = -Vector3.Dot( transform.right, Weather.windDir );
			turn = Mathf.Clamp( turn + pow * Time.deltaTime * speed, -maxAngle, +maxAngle );
			transform.localEulerAngles = new Vector3( transform.localEulerAngles.x,
													  turn,
													  transform.localEulerAngles.z );
		}
	}
}
