// The example host doing Unity's part: the start / main menu scene ("shipyard", LoadingLevel.levelMainMenu).
using UnityEngine;
using static Scenes;

public static class MenuScene
{
	public static void Build()
	{
		Camera cam = Cameras(out _);
		GameObject setup = Root("Setup");
		Add<ApplicationSetup>(setup);
		Add<BadWordFilterObject>(setup);
		Add<TestingHelper>(setup);
		Common();

		GameObject menu = Root("Menu");
		GameObject dr = Child(menu, "DailyReward");
		Add<DailyReward>(dr).rewardInfoText = Text(dr, "Info");
		Button(dr, "Button", dr, "OnClickDailyReward");

		GameObject shopRoot = Root("ShopScreen");
		GameIAPShop shop = Shop(shopRoot, menu);
		GameIAPShop_Tooltip tip = Add<GameIAPShop_Tooltip>(Child(menu, "ShopButton"));
		tip.shopScript = shop;
		tip.shopScreen = shop.gameObject;
		Fill(tip);
		Text(tip.gameObject, "Text", "tShop");

		GameObject settings = Child(menu, "Settings", false, false);
		Settings(settings, cam);
		Add<ChooseParty>(Child(menu, "ChooseParty", false, false));
		Multiplayer(Child(menu, "Multiplayer", false, false));
	}

	// The multiplayer lobby window (closed until opened): the session, which connects to the chat room, its start
	// button, and the chat keyboard with its input line, key buttons and history lines. The chat server stand-in runs
	// on this machine.
	public static void Multiplayer(GameObject w)
	{
		StartChatServer();
		Add<MultiplayerSession>(w);
		Button(w, "Start", w, "StartGame");
		GameObject k = Child(w, "ChatKeyboard", false, false);
		MUI_InputText input = Add<MUI_InputText>(Child(k, "Input"));
		input.textMesh = Text(input.gameObject, "Text");
		ChatScreenKeyboard kb = Add<ChatScreenKeyboard>(k);
		kb.inputText = input;
		kb.chatLines = Texts(k, "Line", 6);
		foreach (TextMesh l in kb.chatLines) LineBreak(l);
		System.Collections.Generic.List<GameObject> keys = new System.Collections.Generic.List<GameObject>();
		foreach (char c in "abcdefghijklmnopqrstuvwxyz !?") keys.Add(Button(k, "Key" + c, k, "OnKey", c.ToString()));
		keys.Add(Button(k, "Backspace", k, "OnBackspace"));
		keys.Add(Button(k, "Enter", k, "OnEnter"));
		kb.keys = keys.ToArray();
	}

	// A room at each chat port of the config's MultiplayerServer entry where none listens yet, as the game's server.
	public static void StartChatServer()
	{
		MultiplayerConfig.SetupHomeNetConfig();
		foreach (int port in HomeNet.NetConfig.chatRoomPorts ?? new int[0])
			if (HomeNet.ChatClient.Connect(HomeNet.NetConfig.chatHost, port) == null)
				HomeNet.ChatServer.Start(HomeNet.NetConfig.chatHost, port, 50);
	}

	// The settings window: the render-size slider with its label, language and platform-dependent buttons.
	public static void Settings(GameObject w, Camera cam)
	{
		ChangeResolution cr = Add<ChangeResolution>(w);
		cr.cam = cam;
		Fill(cr);
		cr.quad.SetActive(false);
		Add<MUI_data>(Child(w, "ResolutionSlider")).slider = eSlider.resolution;
		GameObject label = Child(w, "ResolutionText");
		label.AddComponent<TextMesh>();
		Add<ResolutionText>(label);
		Add<ForceLanguage>(Child(w, "LanguageEN", false));
		Add<PlatformCondition>(Child(w, "QuitButton")).showIfGoogle = false;
	}

	// The in-app shop window (closed until its button opens it): GameIAPShop with its callbacks, the item
	// template that each listed item copies, and the two description boxes.
	public static GameIAPShop Shop(GameObject parent, GameObject back)
	{
		GameObject w = Child(parent, "Shop", false, false);
		Add<LockGameInput>(w);
		// The shop covers the screen: no banner while it is open.
		Add<GameAdsBannerOff>(w);
		GameIAPShop_Callbacks cb = Fill(Add<GameIAPShop_Callbacks>(w));
		GameIAPShop s = Add<GameIAPShop>(w);
		s.gameCallbacks = cb;
		s.shopScreen = w;
		s.backScreen = back;
		s.closeScreen = back;
		s.buttonClose = Button(w, "Close", w, "OnClickClose");
		s.buttonCloseInCorner = Button(w, "CloseCorner", w, "OnClickClose");
		s.manualRestoreButton = Button(w, "Restore", w, "OnManualRestore");
		s.itemInfoText = Text(w, "InfoText");
		s.anchorItems = Child(w, "Items", false);
		Add<MUI_Scroll>(s.anchorItems);
		s.anchorCenter = Child(w, "Center", false);
		s.anchorCenter.transform.localPosition = new Vector3(0, -2, 0);
		s.screenBackground = Child(w, "Background");

		IAPItemObject t = s.itemPrefab;
		t.group = Child(w, "Item");
		t.group.transform.localPosition = new Vector3(0, 3, 0);
		t.nextPos = Child(w, "ItemNext", false);
		t.nextPos.transform.localPosition = new Vector3(0, 1.8f, 0);
		t.button = Button(t.group, "Button", w, "OnClickBuy");
		t.price = Text(t.button, "Price");
		t.priceGold = Text(t.button, "PriceGold");
		t.iconGold = Child(t.button, "IconGold");
		t.buttondisabled = Button(t.group, "ButtonDisabled", w, "OnClickBuy");
		t.priceDisabled = Text(t.buttondisabled, "PriceDisabled");
		t.priceGoldDisabled = Text(t.buttondisabled, "PriceGoldDisabled");
		t.iconGoldDisabled = Child(t.buttondisabled, "IconGoldDisabled");
		t.itemIcon = Child(t.group, "Icon");
		t.name = Text(t.group, "Name");
		t.newtext = Child(t.group, "New");
		t.saletext = Child(t.group, "Sale");
		t.descriptionButton = Button(t.group, "DescriptionButton", w, "OnShowDescription");
		Description(s.description, w, "Description");
		Description(s.descriptionShip, w, "DescriptionShip");
		Fill(s);
		return s;
	}

	public static void Description(IAPItemDescription d, GameObject w, string name)
	{
		d.group = Child(w, name, false);
		d.bkg = Child(d.group, "Bkg");
		d.name = Text(d.group, "Name");
		d.descr = LineBreak(Text(d.group, "Descr"));
		d.button = Button(d.group, "Button", w, "OnClickBuy", null, "tIAPBuy");
		d.buttonDisabled = Child(d.group, "ButtonDisabled");
		Text(d.buttonDisabled, "Text", "tIAPBuy");
		Button(d.group, "Hide", w, "OnHideDescription");
		if (d is IAPItemDescriptionShip ds)
		{
			ds.sails = Text(d.group, "Sails"); ds.hull = Text(d.group, "Hull"); ds.cargo = Text(d.group, "Cargo");
			ds.crew = Text(d.group, "Crew"); ds.cannons = Text(d.group, "Cannons"); ds.speed = Text(d.group, "Speed");
			ds.sideSpeed = Text(d.group, "SideSpeed"); ds.deadAngle = Text(d.group, "DeadAngle");
		}
	}
}
