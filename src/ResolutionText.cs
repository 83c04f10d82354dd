/*
 * Shows the current resolution with a translated prefix, refreshed on enable and whenever
 * ChangeResolution.Change returns true.
 */
using UnityEngine;
using System;

[Serializable]
public class ResolutionText : MonoBehaviour
{
	public TextMesh text;

	public ResolutionText(){
	}

	/// <summary>
	/// Awake writes the bare resolution; OnEnable then adds the prefix.
	/// </summary>
	public virtual void Awake(){
		text = (TextMesh)GetComponent(typeof(TextMesh));
		text.text = ChangeResolution.GetResolutionText();
	}

	public virtual void OnEnable(){
		text.text = Trl.Get("tResolution")+" "+ChangeResolution.GetResolutionText();
	}

	public virtual void Update(){
		if (ChangeResolution.Change())
			text.text = Trl.Get("tResolution")+" "+ChangeResolution.GetResolutionText();
	}
}
