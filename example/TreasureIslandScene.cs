// The example host doing Unity's part: the "TreasureIsland" scene (the island laid out from the treasure map).
using UnityEngine;
using static Scenes;

public static class TreasureIslandScene
{
	public static void Build()
	{
		Cameras(out _);
		Common();
		GameObject a = Root("TreasureIsland");
		TreasureIsland t = Add<TreasureIsland>(a);
		GameObject props = Child(a, "Props", false);
		// Eleven props, one for each landmark cell type of eObstacle (stone through palm4, 0..10).
		t.prefab = Objs(props, "Prop", 11);
		GameObject icons = Child(a, "Icons", false, false);
		t.icon = Objs(icons, "Icon", 11);
		t.iconC = Objs(icons, "Direction", 4);
		t.iconStart = Child(a, "IconStart");
		t.iconEnd = Child(a, "IconEnd");
		t.windowNotFound = Child(a, "NotFound", true, false);
		// Dismissing the not-found window sends ShowUI to the island root, while the found
		// window's OK closes the island.
		Button(t.windowNotFound, "OK", a, "ShowUI", true);
		t.windowFound = Child(a, "Found", true, false);
		t.foundText = LineBreak(Text(t.windowFound, "Text"));
		Button(t.windowFound, "OK", a, "CloseIsland");
		// ui groups the Close button and the compass.
		t.ui = new[] { Button(a, "Close", a, "CloseIsland"), Child(a, "Compass") };
	}
}
