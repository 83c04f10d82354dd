/*
 * Drives a UI panel for choosing how many units of one cargo type to move. StartHelper shows the
 * panel, stores the limits and disables camera movement. Print then reads the helper slider on a
 * timer to update the amount and weight text. End sends the last amount to the parent object and
 * hides the panel, which fires OnDisable to turn camera movement back on.
 */
using UnityEngine;

[System.Serializable]
public class CargoHelper : MonoBehaviour {

    public TextMesh sliderText;
    public TextMesh weightText;
	public Renderer icon;

    private int maxCargoAmount = 1;
    private string cargoName;
    private int weight;
    private int moveAmount;
    private int time;

    private GameObject parent;

	public virtual void StartHelper(int max, int w, string cname, Material iconMaterial, GameObject parentGO)
	{
		// A negative max leaves the panel inactive and keeps the previous state.
		if (max<0)
			return;
		this.gameObject.SetActive(true);
		parent = parentGO;
		weight = w;
		cargoName = cname;
        maxCargoAmount = max;
		icon.material = iconMaterial;
        CameraMovement.moveEnabled = false;
		weightText.transform.parent.gameObject.SetActive(w>0);
	}

	public virtual void Update()
	{
		if (Time.time > time)
		{
		   	// time is an int, so the threshold is truncated. At Time.time 5.8 it becomes 6, and
		   	// Print runs again on frames once Time.time passes 6.
		   	time = (int)(Time.time + 0.3f);
			Print();
		}		
	}
 
	public virtual void Print()
	{
        // The slider fraction is scaled to the maximum, plus one. A slider at 0.5 with max 20
        // gives 1 + 10 = 11.
        moveAmount = (int)(1 + MUI_data.GetFloat(eSlider.helperMoveAmount) * maxCargoAmount);
        sliderText.text = cargoName + "    " +  moveAmount + "x";
        weightText.text = "" + (weight * moveAmount);
	}

    public virtual void OnDisable()
    {
        CameraMovement.moveEnabled = true;
    }

    public virtual void End()
    {
        // The reported amount is whatever the last Print computed, not a fresh read of the slider.
        parent.SendMessage("CargoHelperEnd", moveAmount);
		this.gameObject.SetActive(false);
    }
}
