/*
 * Each frame shows mat[1] while accelerometer steering is on and mat[0] otherwise, assigning only
 * when the shared material differs.
 */
using UnityEngine;

[System.Serializable]
public class SteerWheelMaterial : MonoBehaviour
{
    public	Material[]	mat;

     public SteerWheelMaterial()
	{
	}

     public virtual void Update()
	{
		int i;

		if( MUI_data.Get( eCheck.steering_accelerometer ) )
		{
			i = 1;
		}
		else
		{
			i = 0;
		}

		if( renderer.sharedMaterial != mat[ i ] )
		{
			renderer.material = mat[ i ];
		}
	}
}
