/*
 * Destroys its game object on wake whenever the smoke check is off.
 */
using UnityEngine;
using System;

[Serializable]
public class RemoveWhenNoSmoke : MonoBehaviour
{

	public RemoveWhenNoSmoke(){
	}

	public virtual void Awake(){
		if (!MUI_data.Get(eCheck.smoke))
			UnityEngine.Object.Destroy(gameObject);
	}
}
