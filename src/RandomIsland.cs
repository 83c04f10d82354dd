/*
 * Randomizes an island once on start by scaling, turning about Y and sinking it.
 */
using UnityEngine;
using System;

[Serializable]
public class RandomIsland : MonoBehaviour
{

	public RandomIsland(){

	}

	public virtual void Start(){
		var min = 0.5f;
		var max = 1.5f;
		// Height gets a lower cap of 1.2 than width and depth.
		transform.localScale = new Vector3(UnityEngine.Random.Range(min,max),UnityEngine.Random.Range(min,1.2f),UnityEngine.Random.Range(min,max));
		transform.Rotate (0,UnityEngine.Random.Range(0,300),0);
		var ypos = transform.position.y- UnityEngine.Random.Range(0,50);
		Vector3 pos = (transform.position);
		pos.y = ypos;
		transform.position = pos;
	}
}
