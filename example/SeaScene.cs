// The example host doing Unity's part: the "sea" scene (a base, a town, at sea or the open world, as Player's state says).
using UnityEngine;
using static Scenes;

public static class SeaScene
{
	public static void Build()
	{
		Camera cam = Cameras(out Camera mui);
		Mission_UI mission = Common();
		World(cam, mission.map);
		Hud(mui, mission.gameObject.transform.parent.gameObject);
		GameObject control = Root("ShipControl");
		Add<ShipControl>(control);
		Guns(mission.transform.parent.Find("Ingame").gameObject, control);
		if (!Player.openWorld) Root("StartPlayer");
		if (Player.openWorld) OpenWorldArea();
		else if (Player.area < 100) BaseArea();
		else if (Player.area < 200) TownArea();
	}

	// Camera rig, light, sky, sea and wind.
	static void World(Camera cam, GameObject map)
	{
		GameObject c = cam.gameObject;
		CameraMovement cm = Add<CameraMovement>(c);
		cm.cubemap = Root("Cubemap").transform;
		cm.pointsGO = Root("CameraPoints");
		cm.point = new[] { Child(cm.pointsGO, "Point0").transform, Child(cm.pointsGO, "Point1").transform };
		cm.freeCameraRotator = Child(cm.pointsGO, "Rotator").transform;
		cm.freeCameraPos = Child(cm.freeCameraRotator.gameObject, "Pos").transform;
		cm.freeCameraPos.localPosition = new Vector3(0, 0, -12);

		GameObject sb = Root("SceneBuilder");
		SceneBuilder b = Add<SceneBuilder>(sb);
		b.cubemap = cm.cubemap.gameObject;
		b.sunLight = Child(sb, "Sun", false).transform;
		b.sunLight.gameObject.AddComponent<Light>();
		b.ambient = new[]
		{
			Preset(new Color(0.45f, 0.47f, 0.5f), new Color(1, 0.97f, 0.9f), new Color(0.35f, 0.6f, 0.9f), new Color(0.1f, 0.35f, 0.45f), 40),
			Preset(new Color(0.42f, 0.4f, 0.38f), new Color(1, 0.85f, 0.65f), new Color(0.45f, 0.6f, 0.85f), new Color(0.12f, 0.32f, 0.4f), 20),
			Preset(new Color(0.4f, 0.42f, 0.45f), new Color(1, 0.9f, 0.8f), new Color(0.55f, 0.7f, 0.9f), new Color(0.1f, 0.3f, 0.4f), 15),
			Preset(new Color(0.12f, 0.13f, 0.2f), new Color(0.35f, 0.4f, 0.6f), new Color(0.05f, 0.07f, 0.15f), new Color(0.02f, 0.06f, 0.1f), 45),
			Preset(new Color(0.35f, 0.3f, 0.3f), new Color(1, 0.6f, 0.4f), new Color(0.6f, 0.45f, 0.5f), new Color(0.1f, 0.2f, 0.3f), 8),
		};
		// The sea map window: in port its sail button puts to sea.
		b.Map_UI = map;
		Fill(Add<Map>(map));
		Button(map, "SetSail", map, "SetSail");
		Fill(b, "-loadingFont");

		GameObject w = Root("Weather");
		w.AddComponent<AudioSource>();
		Add<Weather>(w);

		GameObject sea = Root("Sea");
		// One water plane: it snaps to the grid cell under the ship.
		Add<SeaMove>(Child(sea, "Water"));
		Add<SeaBottom>(Child(sea, "Bottom")).transform.position = new Vector3(0, -30, 0);
		Add<SceneFogMove>(Child(sea, "Fog"));
		Add<WaterSpecularMove>(Child(sea, "Specular"));
		Fill(Add<WaveGenerator>(Child(sea, "Waves", false)));
	}

	static Ambient Preset(Color amb, Color light, Color sky, Color water, float sunV)
	{
		Ambient a = new Ambient();
		a.colorAmbient = amb; a.colorLight = light; a.colorSky = sky; a.colorSkySun = Color.Lerp(sky, light, 0.5f);
		a.colorHorizon = Color.Lerp(sky, Color.white, 0.3f); a.colorHorizonSun = Color.Lerp(a.colorHorizon, light, 0.5f);
		a.colorWater = water; a.colorWaterNoSurf = water * 0.8f; a.colorClouds = Color.Lerp(light, Color.white, 0.5f);
		a.sunAngleV = sunV; a.sunAngleH = 120; a.sunAngleHBase = 200; a.sunAngleHTown = 160; a.sunAngleHOW = 90;
		return a;
	}

	// The in-game UI: wheel, time and pause buttons, the HUD panels and the port windows (closed until opened).
	static void Hud(Camera mui, GameObject ui)
	{
		GameObject hud = Child(ui, "Ingame", false);
		Add<IngameUI>(hud);

		Add<MUI_Input>(mui.gameObject);
		koloSterowe k = Add<koloSterowe>(Child(hud, "Wheel", false));
		k.pCamera = mui;
		// In the bottom-right corner of the UI camera's view, where drags don't turn the 3D camera.
		k.transform.position = mui.transform.position + new Vector3(4.4f, -2.2f, 5);
		k.kolo = Child(k.gameObject, "Kolo").transform;
		// A flat wheel facing the UI camera.
		k.kolo.gameObject.AddComponent<BoxCollider>().size = new Vector3(1, 1, 0.02f);
		Fill(Add<SteerWheelMaterial>(k.kolo.gameObject), "mat=2");
		Fill(k, "arrows=2");
		Button(k.gameObject, "Left", k.gameObject, "KeepLeft").transform.localPosition = new Vector3(-1.5f, 0, 0);
		Button(k.gameObject, "Right", k.gameObject, "KeepRight").transform.localPosition = new Vector3(1.5f, 0, 0);
		Add<Wind_Arrow>(Child(hud, "WindArrow"));
		GameObject time = Button(hud, "TimeButton", null, "ChangeTime");
		time.GetComponent<MUI_Button>().target = time;
		Fill(Add<TimeManager>(time));
		Add<Pause>(Child(hud, "Pause", false));

		Window_PickupCargo pc = Add<Window_PickupCargo>(Child(ui, "PickupCargo", false));
		pc.gameObject.AddComponent<AudioSource>();
		Fill(pc);
		Window_OpenWorldLocations ow = Add<Window_OpenWorldLocations>(Child(hud, "OpenWorldLocations", false));
		ow.button = Button(ow.gameObject, "SetSail", ow.gameObject, "SetSail");
		Fill(ow);
		Add<Window_BaseUnderSiege>(hud);
		Add<Window_TownLost>(hud);
		Add<ShowMessaageBox>(Child(hud, "Tutorial", false)).text = "tTutorialSail";
		// Boarding and the crew fight hide the HUD (their mainScreen) and show their own screens beside it.
		Abordage(ui, hud);
		Ship_UI_Fight f = Add<Ship_UI_Fight>(Child(ui, "Fight", false));
		f.mainScreen = hud;
		f.fightButton = Button(f.gameObject, "FightButton", f.gameObject, "StartFight");
		Fill(f);
		Button(f.fightScreen, "End", f.gameObject, "EndFightNow");

		Windows(ui, hud);
	}

	// The HUD's fire and ammo buttons: they act on the commanded ship through ShipControl.
	static void Guns(GameObject hud, GameObject control)
	{
		for (batteryDirection d = batteryDirection.right; d <= batteryDirection.back; d++) Button(hud, "Fire_" + d, control, "Fire", d);
		for (eAmmo a = eAmmo.Ball; a <= eAmmo.Explball; a++) Button(hud, "Ammo_" + a, control, "SetAmmoAll", a);
	}

	static void Abordage(GameObject ui, GameObject hud)
	{
		Ship_UI_Abordage a = Add<Ship_UI_Abordage>(Child(ui, "Abordage", false));
		a.mainScreen = hud;
		a.abordageScreen = Child(a.gameObject, "Screen", false);
		GameObject s = a.abordageScreen;
		a.title = Text(s, "Title");
		a.name1 = LineBreak(Text(s, "Name1")); a.name2 = LineBreak(Text(s, "Name2"));
		a.weight1 = Text(Child(s, "Weight1Panel", false), "Weight1");
		a.weight2 = Text(Child(s, "Weight2Panel", false), "Weight2");
		a.crew1 = Text(s, "Crew1"); a.crew2 = Text(s, "Crew2");
		a.cannon1 = Text(s, "Cannon1"); a.cannon2 = Text(s, "Cannon2");
		a.cargo1 = Child(s, "Cargo1", false).transform;
		a.cargo2 = Child(s, "Cargo2", false).transform;
		a.cargo2.localPosition = new Vector3(6, 0, 0);
		a.takeAllButton = Button(s, "TakeAll", a.gameObject, "AbordageTakeAll");
		a.captureShipButton = Button(s, "Capture", a.gameObject, "AbordageCaptureShip");
		a.noCaptureShipButton = Child(s, "NoCapture");
		a.floatingCargoButton = Button(a.gameObject, "Board", a.gameObject, "Abordage");
		a.arrowDown = Child(s, "ArrowDown"); a.arrowUp = Child(s, "ArrowUp");
		Button(s, "End", a.gameObject, "EndAbordage");
		CargoHelper h = Add<CargoHelper>(Child(ui, "CargoHelper", false, false));
		h.weightText = Text(Child(h.gameObject, "WeightPanel", false), "Weight");
		// The helper's amount slider.
		Add<MUI_data>(Child(h.gameObject, "Slider")).slider = eSlider.helperMoveAmount;
		Fill(h);
		Button(h.gameObject, "OK", h.gameObject, "End");
		a.helper = h;
		Fill(a);
	}

	// The port and map windows, each closed until its menu button opens it.
	static void Windows(GameObject ui, GameObject hud)
	{
		GameObject Win(string n) { GameObject w = Child(ui, n, false, false); Add<LockGameInput>(w); return w; }

		Fill(Add<Window_Crew>(Win("Crew")), "-ship");
		Fill(Add<Window_RepairKit>(Win("RepairKit")), "text=8");
		Fill(Add<Window_Overview>(Win("Overview")), "prod=6");
		LineBreak(Fill(Add<Window_Passenger>(Win("Passenger"))).text);
		Window_ShipPlans sp = Add<Window_ShipPlans>(Win("ShipPlans"));
		sp.button = Button(sp.gameObject, "Build", sp.gameObject, "BuildShip");
		Fill(sp);
		GameObject types = Win("ShipTypes");
		Fill(Add<Window_ShipTypes>(types));
		for (eShipType t = eShipType.sloop; t < eShipType.total; t++)
		{
			ShipTypeIcon i = Add<ShipTypeIcon>(Child(types, "Icon" + t));
			i.type = t;
			Fill(i);
		}
		Fill(Add<Window_TreasureMap>(Win("TreasureMap")));
		Fill(Add<Window_UI_change_SP>(Win("ChangeSP")), "text=5");
		Reputation rep = Add<Reputation>(Win("Reputation"));
		rep.parole = new GameObject[5];
		for (int i = 0; i < 5; i++) rep.parole[i] = Button(rep.gameObject, "Parole" + i, rep.gameObject, "Parole", i + 1);
		Fill(rep, "text=7", "progress=7");
		foreach (TextMesh t in rep.text) LineBreak(t);
		Fill(Add<Pirates>(Win("Pirates")), "text=7", "flag=7");
		Add<ChooseParty>(Win("ChooseParty"));

		GameObject bs = Win("BuyShip");
		Ship_UI_BuyShip b = Add<Ship_UI_BuyShip>(bs);
		b.buttonOpenWindow = Child(hud, "BuyShipButton");
		b.buttonClose = Button(bs, "Close", null, null);
		b.buttonClose.GetComponent<MUI_Button>().closeWindow = bs;
		b.buttonBuy = new GameObject[3];
		b.shipSlot = Objs(bs, "Slot", 3);
		for (int i = 0; i < 3; i++) b.buttonBuy[i] = Button(b.shipSlot[i], "Buy", bs, "OnBuyShip", i);
		Fill(b, "textName=3", "textType=3", "textHull=3", "textSails=3", "textCrew=3", "textCargo=3",
			"textSpeed=3", "textSpeed2=3", "textDeadAngle=3", "textCannons=3", "textPrice=3");
		// Each slot holds its ship's texts and buy button.
		foreach (var f in typeof(Ship_UI_BuyShip).GetFields())
			if (f.GetValue(b) is TextMesh[] t)
				for (int i = 0; i < 3; i++) t[i].transform.parent = b.shipSlot[i].transform;
		Ship_UI_BuyMap bm = Add<Ship_UI_BuyMap>(Win("BuyMap"));
		bm.button = new[] { Button(bm.gameObject, "Buy", bm.gameObject, "BuyMap") };
		Fill(bm);

		Ship_UI_Building bw = Add<Ship_UI_Building>(Win("Building"));
		bw.button = Button(bw.gameObject, "Button", bw.gameObject, "OnBuild");
		Ship_UI_Buildings bl = Add<Ship_UI_Buildings>(Win("Buildings"));
		bw.hideWindow = bl.gameObject;
		Fill(bw);
		// Open in the scene file: its first OnEnable registers the window and closes it.
		bw.gameObject.SetActive(true);
		bl.buildingWindow = bw;
		bl.itemPrefab = BuildingItem(bl.gameObject, "Item", 0);
		bl.itemPrefabNext = BuildingItem(bl.gameObject, "ItemNext", -1.5f);
		bl.anchorItems = Child(bl.gameObject, "Items", false);
		Add<MUI_Scroll>(bl.anchorItems);

		GameObject book = Win("ShipBook");
		Window_ShipBook sb = Add<Window_ShipBook>(book);
		// The port's shop window; the book has its own, which wakes with the book (its premium buy button waits for
		// that shop's store to initialise).
		MenuScene.Shop(ui, hud);
		sb.gameIAPShop = MenuScene.Shop(book, hud);
		sb.gameIAPShop.gameObject.SetActive(true);
		MenuScene.Description(sb.buyDescription, book, "BuyDescription");
		sb.hiddenFadeCloseButton = Button(book, "FadeClose", null, null);
		sb.hiddenFadeCloseButton.GetComponent<MUI_Button>().closeWindow = book;
		sb.buttonCivil = Button(book, "Civil", book, "OnSwitchShipsType", (int)eShipPurpose.civil);
		sb.buttonMilitary = Button(book, "Military", book, "OnSwitchShipsType", (int)eShipPurpose.military);
		sb.buttonPremium = Button(book, "Premium", book, "OnSwitchShipsType", (int)eShipPurpose.premium);
		sb.buyPremiumButton = Button(book, "BuyPremium", book, "OnShowBuyDescription");
		Fill(sb);
		Button(book, "Prev", book, "OnPrevShip");
		Button(book, "Next", book, "OnNextShip");
		Button(book, "Close", book, "OnClose");
		sb.buyDescription.button.GetComponent<MUI_Button>().target = book;
		sb.buyDescription.button.GetComponent<MUI_Button>().function = "OnConfirmBuy";
	}

	static GameObject BuildingItem(GameObject parent, string name, float y)
	{
		GameObject item = Child(parent, name, false);
		item.transform.localPosition = new Vector3(0, y, 0);
		GameObject b = Button(item, "Button", parent, "OnBuild");
		Text(b, "Level");
		Text(b, "Name");
		Child(b, "Bkg");
		return item;
	}

	// A base: the port buildings that BuildingsManager shows for what the player owns there.
	static void BaseArea()
	{
		GameObject a = Root("Base");
		BuildingsManager m = Add<BuildingsManager>(a);
		m.building = Objs(a, "Building", 12, false);
		m.type = new eBuilding[12];
		for (int i = 0; i < 12; i++) m.type[i] = (eBuilding)i;
		Add<SetCameraPivot>(Child(a, "CameraPivot", false)).town = false;
	}

	// A town: the harbour town that TownGenerator builds from house blocks, its centre for the town camera.
	static void TownArea()
	{
		// At the origin: the generator lays the rows out at fixed depths behind the quay (z < 0).
		GameObject a = Root("Town");
		Child(a, "TownCenter", false).transform.localPosition = new Vector3(0, 10, -40);
		TownGenerator g = Add<TownGenerator>(Child(a, "Generator", false));
		g.block = Prefabs.House();
		g.root = Child(g.gameObject, "Root", false);
		Add<MergeMesh>(g.root);
		Fill(g, "bank=4", "wall=2", "church=2", "side=2");
		Add<Flag>(g.flag);
		Add<SetCameraPivot>(Child(a, "CameraPivot", false));
	}

	// The open world: its generator with the shore generator, the player's start point and the wrecks.
	static void OpenWorldArea()
	{
		GameObject a = Root("OpenWorld");
		OpenWorldGenerator g = Add<OpenWorldGenerator>(a);
		g.shoreGeneratorPrefab = Child(a, "ShoreGenerator", false);
		g.startPlayer = Child(a, "StartPlayer", false).transform;
		g.wreckPrefab = new[] { Prefabs.Blank("Wreck0"), Prefabs.Blank("Wreck1") };
	}
}
