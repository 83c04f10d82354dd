/*
 * Component that keeps its game object alive across scene loads.
 */
using System;
using UnityEngine;

[Serializable]
public class BadWordFilterObject : MonoBehaviour
{
	public virtual void Awake()
	{
		UnityEngine.Object.DontDestroyOnLoad(base.gameObject);
	}

	public virtual void Main()
	{
	}
}
