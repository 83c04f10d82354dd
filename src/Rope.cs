/*
 * Holds two endpoint transforms and a width; UpdatePos stores both positions relative to a pivot.
 */
using UnityEngine;
using System;

[Serializable]
public class Rope
{
	public Vector3 from;
	public Vector3 to;
	public float width;
	public Transform fromT;
	public Transform toT;

	public Rope(){
	}

	/// <summary>
	/// Call before UpdatePos, which reads both transforms.
	/// </summary>
	public virtual void init(Transform f, Transform t, float w){
		fromT = f;
		toT = t;
		width = w;
	}

	public virtual void UpdatePos(Vector3 pivot){
		from = fromT.position-pivot;
		to = toT.position-pivot;
	}
}
