/*
 * Plays this object's audio source once on wake, with a random pitch, a random clip when several
 * are given, and volume scaled by the fx slider.
 */
using UnityEngine;
using System;

[Serializable]
public class RandomPitch : MonoBehaviour
{
	public float min;
	public float max;
	public float delay;
	public AudioClip[] screams;

	public bool debug;

	/// <summary>
	/// Shared by every instance, so any wake within delay seconds of the last play stays silent.
	/// </summary>
	[NonSerialized]
	public static float lastTime = -100;

	public RandomPitch(){
		min = 0.9f;
		max = 1.1f;
		delay = 0.05f;
	}

	public virtual void Awake(){
		if (debug) Debug.Log("Awake");
		if (!MUI_data.Get(eCheck.fx))
			return;
		if (debug) Debug.Log("try play");
		if (Time.time >= lastTime + delay){
			lastTime = Time.time;
		    // One clip or none leaves the source's own clip in place.
		    if (screams.Length>1){
				GetComponent<AudioSource>().clip = screams[UnityEngine.Random.Range(0,screams.Length)];
				GetComponent<AudioSource>().pitch = UnityEngine.Random.Range(min,max);
			} else
				GetComponent<AudioSource>().pitch = UnityEngine.Random.Range(min,max);
			GetComponent<AudioSource>().volume = GetComponent<AudioSource>().volume * MUI_data.GetFloat(eSlider.fx);
			if (debug) Debug.Log("Play "+GetComponent<AudioSource>().volume);
			GetComponent<AudioSource>().Play();
		}
	}
}
