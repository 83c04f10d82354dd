/*
 * Holds the count of each cargo type for one ship or shop, in anti-cheat ObscuredInt slots indexed
 * by eCargo. The capacity is a weight limit, and Add only accepts as many units as the remaining
 * free weight allows. The Fill methods clear the hold and stock it with ammunition scaled by
 * shipGuns plus random civil cargo. Save and load use a comma-separated string. Show,
 * ResetShopButtons and Hide build and destroy a grid of icon buttons under the MUI camera, and
 * ResetShopButtons only relabels buttons that Show created.
 */
using UnityEngine;
using System;
using CodeStage.AntiCheat.ObscuredTypes;


[System.Serializable]
public class CargoHold
{

	/// <summary>
	/// Grid slots for the 15 button icons: two rows of seven and one in a third row, with posx for
	/// column and posy for row.
	/// </summary>
	[System.NonSerialized]
	public static int[] posx = new int[]{0,1,2,3,4,5,6, 0,1,2,3,4,5,6, 0};
	[System.NonSerialized]
	public static int[] posy = new int[]{0,0,0,0,0,0,0, 1,1,1,1,1,1,1, 2};
	
	/// <summary>
	/// This gun count sets the ammunition amounts in the Fill methods, so SetGuns must be called
	/// before filling.
	/// </summary>
	private int shipGuns = 5;
	private ObscuredInt size;
	private ObscuredInt[] hold;

	private GameObject[] buttons;
	private GameObject display;

    [System.NonSerialized]
    private static GameObject icon;
    [System.NonSerialized]
    private static GameObject MUICamera;

	private Vector3 buttonPos;
	private GameObject buttonGO;
	private string buttonFun;

    /// <summary>
    /// Sets the weight capacity and creates one zero slot per cargo type. Most methods return early
    /// while hold is still null.
    /// </summary>
    public virtual void Init(int isize) 
	{
        size = isize;
		hold = new ObscuredInt[(int)eCargo.num];
	    for (int i = 0; i < hold.Length; i++)
		     hold[i] = 0;

	}

    public virtual void CopyCargoFromMultiplayer(CargoHold cargo)
    {

        this.shipGuns = cargo.shipGuns;
        this.size = cargo.size;
		if (this.hold != null && cargo.hold!=null)
		{
        	// This loop copies by this hold's length, so the source array is indexed up to the
        	// same length.
        	for (int i=0; i<this.hold.Length;i++)
			    this.hold[i] = cargo.hold[i];
		}
    }

    public virtual void SetGuns(int g) 
	{
        shipGuns = g;	
    }

    public virtual void ExpandBy(int amount)
	{
		SetSize(GetSize()+amount);
	}

    public virtual void Clear()
    {
		for (int i = 0; i < hold.Length; i++)
		     hold[i] = 0;
    }

	public virtual int GetSize()
	{
		return size.value;
	}

	public virtual void SetSize(int i)
	{
		this.size = i;
	}

	int GetHold(int i) { return this.hold[i].value; }
    void SetHold(int i, int val) { this.hold[i] = val; }

	public virtual string GetSaveString()
	{
		// The format is the size followed by each count, every value followed by a comma, for
		// example "400,0,5,...,".
		string save = "" + size + ",";
		foreach (ObscuredInt count in hold)
			save += count + ",";
		return save;
	}

    public virtual void LoadFromStringTable(string[] s, int i)
    {
		// s[i] is the size and the next eCargo.num entries are the counts. i is a local copy, so
		// the caller's index does not advance.
		size = int.Parse(s[i]);
		hold = new ObscuredInt[(int)eCargo.num];
		for (int l=0; l<(int)eCargo.num; l++)
		{
				this.SetHold(l, int.Parse(s[i+1]));
        		i++;
		}
    }

    public virtual void ClearSlot(int i)
	{
		if (hold==null)
			return;
		SetHold(i, 0);
    	}

	public virtual int GetCount(eCargo type) 
	{ 
		if (hold == null)
			return 0;

		return (int) hold[(int)type];
    	}

	public virtual int GetTotalWeight()
	{
		int sum = 0;
		for (int i=0; i< (int) eCargo.num; i++)
			sum+= this.hold[i].value * Cargo.weight[i];
        return sum;
    	}

	public virtual int GetTotalSellCargoValue()
	{
		int sum = 0;
		for (int i=0; i< (int) eCargo.num; i++)
			sum+= this.hold[i].value * Cargo.SellPrice(i);
        return sum;
    	}

	public virtual int GetFreeSpaceFor(eCargo type)
	{
	    if (hold == null)
			return 0;
        
        // Free weight is divided by the unit weight and truncated. With size 400, 330 used and
        // weight 50, this gives 70 / 50 = 1.
        return (GetSize() - GetTotalWeight()) / Cargo.weight[(int)type];
	}

	public virtual int GetFreeSpace()
	{
	    if (hold == null)
			return 0;
        
        return (GetSize() - GetTotalWeight());
	}

    /// <summary>
    /// Returns the units that did not fit. With room for 3 and a request for 5, it stores 3 and
    /// returns 2.
    /// </summary>
    public virtual int Add(eCargo type, int i)
	{
	    if (hold == null)
			return i;

		int free = GetFreeSpaceFor(type);
		if ( free >= i)
		{
        	SetHold((int)type, GetHold((int)type) + i);
			return 0;
		}
		else
		{
        	SetHold((int)type, GetHold((int)type) + free);
			return i-free;
		}
    }

    public virtual void FillMerchant()
    {
        if (hold == null)
            return;	
        Clear();

		// Ammunition is added before trade cargo, so it takes weight first. t is based on the full
		// size, not the free space, and Add clips any excess.
		int baseCount = shipGuns*5;
		Add(eCargo.ball, baseCount);
		Add(eCargo.chainball, baseCount);
		eCargo type = Cargo.GetRandomCivilCargo();
		int t = GetSize() / Cargo.weight[(int)type];
		// The integer Range excludes its top value. With size 400 and weight 50, t is 8, which
		// gives 2 or 3 units.
		Add(type, UnityEngine.Random.Range(t/4, t/2));
		type = Cargo.GetRandomCivilCargo();
		t = GetSize() / Cargo.weight[(int)type];
		Add(type, UnityEngine.Random.Range(1, t/4));
    }

    public virtual void FillEscortedMerchant()
    {
        if (hold == null)
            return;	
        Clear();

		// This works like FillMerchant with six rounds per gun and three extra smaller random
		// loads.
		int baseCount = shipGuns*6;
		Add(eCargo.ball, baseCount);
		Add(eCargo.chainball, baseCount);
		eCargo type = Cargo.GetRandomCivilCargo();
		int t = GetSize() / Cargo.weight[(int)type];
		Add(type, UnityEngine.Random.Range(t/4, t/2));
		type = Cargo.GetRandomCivilCargo();
		t = GetSize() / Cargo.weight[(int)type];
		Add(type, UnityEngine.Random.Range(1, t/4));
		type = Cargo.GetRandomCivilCargo();
		t = GetSize() / Cargo.weight[(int)type];
		Add(type, UnityEngine.Random.Range(1, t/4));
		type = Cargo.GetRandomCivilCargo();
		t = GetSize() / Cargo.weight[(int)type];

		Add(type, UnityEngine.Random.Range(1, t/4));
    }

    public virtual void FillTaxShip()
    {
        if (hold == null)
            return;	
        Clear();

		// This uses seven rounds per gun, and all four random loads are drawn from the larger t/4
		// to t/2 range.
		int baseCount = shipGuns*7;
		Add(eCargo.ball, baseCount);
		Add(eCargo.chainball, baseCount);
		eCargo type = Cargo.GetRandomCivilCargo();
		int t = GetSize() / Cargo.weight[(int)type];
		Add(type, UnityEngine.Random.Range(t/4, t/2));
		type = Cargo.GetRandomCivilCargo();
		t = GetSize() / Cargo.weight[(int)type];
		Add(type, UnityEngine.Random.Range(t/4, t/2));
		type = Cargo.GetRandomCivilCargo();
		t = GetSize() / Cargo.weight[(int)type];
		Add(type, UnityEngine.Random.Range(t/4, t/2));
		type = Cargo.GetRandomCivilCargo();
		t = GetSize() / Cargo.weight[(int)type];

		Add(type, UnityEngine.Random.Range(t/4, t/2));
    }

	public virtual string CargoText()
	{
		string text = "";
		for (eCargo i=0; i < eCargo.num; i++)
			if (GetHold((int)i)>0)
				text += i + " " + hold[(int)i] + ", ";
		return text;
	}
	
    public virtual void FillMilitary()
    {
        if (hold == null)
            return;            
        Clear();

		int baseCount = shipGuns*8;
		Add(eCargo.ball, baseCount);
		Add(eCargo.chainball, baseCount);
		Add(eCargo.crewball, baseCount);
		eCargo type = eCargo.wood;
		// The float Range allows up to 20% of the capacity by weight, truncated to whole units.
		Add(type, (int) (UnityEngine.Random.Range(0, GetSize() * 0.2f / Cargo.weight[(int)type])));
		type = eCargo.sailCloth;
		Add(type, (int) (UnityEngine.Random.Range(0, GetSize() * 0.2f / Cargo.weight[(int)type])));
    }

    public virtual void FillFloatingCargo()
    {
        if (hold == null)
            return;            
        Clear();
		eCargo type = Cargo.GetRandomCivilCargo();
		// Floating cargo has no ammunition. It holds three random civil types of up to half the
		// capacity each, and the same type may be picked more than once.
		Add(type, (int) (UnityEngine.Random.Range(1, GetSize() * 0.5f / Cargo.weight[(int)type])));
		type = Cargo.GetRandomCivilCargo();
		Add(type, (int) (UnityEngine.Random.Range(1, GetSize() * 0.5f / Cargo.weight[(int)type])));
		type = Cargo.GetRandomCivilCargo();
		Add(type, (int) (UnityEngine.Random.Range(2, GetSize() * 0.5f / Cargo.weight[(int)type])));
    }

    public virtual void StartShop()
    {
    	// The capacity of 50000 is large enough that the stock added below always fits.
    	Init(50000);
			
		for (int i=0; i < (int)eCargo.num	; i++)
			SetHold(i, UnityEngine.Random.Range(1, 1000  / Cargo.weight[i]));
    }


    public virtual void Show(Vector3 v, GameObject callGO, string callFun)
    {
		// The arguments are kept so that ResetButtons can rebuild the same grid later.
		buttonPos = v;
		buttonGO = callGO;
		buttonFun = callFun;
		if (display)
			Hide();

        if (!icon)
            icon = (GameObject)Resources.Load("cargo/cargo_icon");

        if (!MUICamera)
            MUICamera = GameObject.Find("MUI Camera");
            
        if (!MUICamera)
            MUICamera = GameObject.Find("MUI_Camera");

        display = new GameObject();
		// The container sits one unit in front of the MUI camera, and each icon is placed relative
		// to v.
		display.transform.position = MUICamera.transform.position + MUICamera.transform.forward;
		
        buttons = new GameObject[hold.Length];
        
        for (int i = 0; i < hold.Length; ++i) {
            
			// Rows go downward by 1.7 and columns rightward by 1.5, both multiplied by the UI
			// scale.
			float y = posy[i] * 1.7f * MUI_data.scale;
			float x = posx[i] * 1.5f * MUI_data.scale;
            
            GameObject newIcon = (GameObject)UnityEngine.Object.Instantiate(icon, new Vector3(x,-y,0) + v, Quaternion.identity);
            newIcon.transform.localScale = newIcon.transform.localScale * MUI_data.scale;
            newIcon.transform.parent = display.transform;
			
			Transform text = newIcon.transform.Find("Text");			
			((TextMesh)text.GetComponent(typeof(TextMesh))).text = "";
            
            // Every slot gets an icon, but only non-empty slots get a material, a click target and
            // a count. buttons[i] stays null for empty slots.
            if (GetHold(i) > 0) {
                newIcon.renderer.material = Cargo.GetIcon((eCargo)i);
                buttons[i] = newIcon;
                newIcon.SendMessage("MUI_SetGameObject",callGO);
                newIcon.SendMessage("MUI_SetFunction",callFun);
                newIcon.SendMessage("MUI_SetParam", i);
				
				((TextMesh)text.GetComponent(typeof(TextMesh))).text = "" + hold[i];
            }            
		}
    }

	// find optimal number of lines for number of items
	public virtual int GetL(int l)
	{
		int q, l1;

		// Returns the ceiling of l/2 below 19 items and the ceiling of l/3 from 19 on. For
		// example, 7 gives 4 and 20 gives 7.
		if (l<19) { // line  length is 2
			q = l/2;
			l1 = (2*q >= l ? q :q+1);
		}
		else {
			q = l/3;
			l1 = (3*q >= l ? q : q+1);
		}
		return l1;
	}

    public virtual float GetX(int i, int l)
	{
		l= GetL(l);
		// The column is centered around zero. With 4 lines, columns 0 to 3 map to -1.5, -0.5, 0.5
		// and 1.5. With 3 lines they map to -1, 0 and 1.
		return (l%2 <=0) ? (i%l - l/2 + 0.5f) : (i%l - l/2);
	}
	
	public virtual float GetY(int i, int l)
	{
		// Integer division gives the row index before the result is returned as a float.
		return (i/GetL(l));
	}

    public virtual void Hide()
    {
        if (display) {
			// Destroying the container also removes every icon parented to it.
			UnityEngine.Object.Destroy(display);
			display = null;
		}
    }

    public virtual void ResetButtons()
    {
        Hide();
		Show(buttonPos, buttonGO, buttonFun);
    }

    public virtual void ResetShopButtons()
    {
        if (!display)
            return;

        for (int i = 0; i < hold.Length; ++i) {
            GameObject button = buttons[i];
			// Only buttons created for non-empty slots are relabeled, with the buy price first and
			// the sell price second.
			if (button)
			{
				button.renderer.material = Cargo.GetIcon((eCargo)i);

				Transform text = button.transform.Find("Text");		

				int pS = Cargo.SellPrice(i);
				int pB = Cargo.BuyPrice((eCargo)i);
				((TextMesh)text.GetComponent(typeof(TextMesh))).text = "" + pB + " / " + pS;
				// Expensive is checked first, so a type that is both expensive and cheap shows
				// red.
				if (Cargo.IsExpensive(i))
					((TextMesh)text.GetComponent(typeof(TextMesh))).color = new Color(0.6f,0, 0, 1);
				else
				if (Cargo.IsCheap(i))
					((TextMesh)text.GetComponent(typeof(TextMesh))).color = new Color(0.00f,0.4f, 0, 1f);
				else
					((TextMesh)text.GetComponent(typeof(TextMesh))).color = new Color(0,0,0,1);
			}
		}
    }
    
    public virtual void OnDestroy()
    {
        Hide();
    }
}
