/*
 * An empty component with no fields or behaviour of its own.
 */
using UnityEngine;
using System;

[Serializable]
public class RigPivot : MonoBehaviour
{
	public RigPivot(){
	}
}
