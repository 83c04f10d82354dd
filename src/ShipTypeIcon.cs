/*
 * Refreshes a ship type icon on each enable: class name, plus owned count and materialOK when the
 * player owns any.
 */
using UnityEngine;

[System.Serializable]
public class ShipTypeIcon : MonoBehaviour
{
    public	eShipType	type;

    private	Material	materialNO;
    public	Material	materialOK;

    public	TextMesh	text;

     public ShipTypeIcon()
	{
	}

     public virtual void Awake()
	{
		// Initial material, restored in OnEnable whenever the owned count is zero.
		materialNO = renderer.material;
	}

      public virtual void OnEnable()
	{
		text.text = ShipData.GetClassName( type );

		int count = Player.CountShipOfType( type );

		if( count > 0 )
		{
			renderer.material = materialOK;
			text.text += " x" + count;
		}
		else
		{
			renderer.material = materialNO;
		}
	}
}
