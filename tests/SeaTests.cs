using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

// At sea: the scene builder, sailing, the camera, firing and the enemy ships.
public class SeaTests
{
	// A saved game in that port at that hour; the example goes on from it into the sea scene, and for the open
	// world the map window puts to sea.
	static Ship At(int area, bool openWorld, int hour = 10, System.Action setup = null)
	{
		Player.NewGame();
		setup?.Invoke();
		Player.area = area;
		Player.hour = hour;
		Player.Save();
		EngineHost.Log.Clear();
		Game.Start("sea", false);
		// (The sea scene loads half way through the step's frames: 30 more give it the port's 60.)
		if (openWorld) TestGame.Steps("Map.SetSail", "frames=30");
		return ShipControl.GetShip();
	}

	// Another ship placed beside the player's (local offset, heading turned by yaw from the player's).
	static Ship Spawn(Ship me, Vector3 local, eParty party, int id, float yaw = 0)
	{
		Manifest m = new Manifest();
		m.Init(eManifest.ship, id);
		m.SpawnShip(me.transform.TransformPoint(local), me.transform.eulerAngles.y + yaw);
		m.ship.SetParty(party);
		return m.ship;
	}

	static int Id(string name)
	{
		return Enumerable.Range(0, ShipData.GetShipsCount()).Select(ShipData.GetIDByIndex).First(i => ShipData.GetPrefab(i).name == name);
	}

	static void Near(Vector3 a, Vector3 b) { Assert.True(Vector3.Distance(a, b) < 1, a + " " + b); }

	static float Turned(float from, Transform t) { return Mathf.DeltaAngle(from, t.eulerAngles.y); }

	static Vector2 Screen(Camera c, Vector3 world)
	{
		Vector3 l = c.transform.InverseTransformPoint(world);
		float tan = Mathf.Tan(c.fieldOfView * 0.5f * Mathf.Deg2Rad);
		return new Vector2((l.x / l.z / (tan * c.aspect) + 1) / 2 * UnityEngine.Screen.width, (l.y / l.z / tan + 1) / 2 * UnityEngine.Screen.height);
	}

	// The mouse held and moved through the points, a frame each.
	static void Drag(params Vector2[] points)
	{
		Input.SetMouseButton(0, true);
		foreach (Vector2 p in points) { Input.mousePosition = p; EngineHost.Frame(); }
		Input.SetMouseButton(0, false);
		EngineHost.Frame();
	}

	static void Pinch(float from, float to, int frames)
	{
		for (int i = 0; i <= frames; i++)
		{
			float d = Mathf.Lerp(from, to, (float)i / frames) / 2;
			Input.SetTouches(new Touch { position = new Vector2(640 - d, 360) }, new Touch { position = new Vector2(640 + d, 360) });
			EngineHost.Frame();
		}
		Input.SetTouches();
		EngineHost.Frame();
	}

	[Fact]
	public void SceneBuilderLightsTheSceneByTheHourAndSpawnsTheFleet()
	{
		int[] hours = { 22, 8, 12, 8 }, preset = { 4, 2, 0, 0 };
		for (int i = 0; i < hours.Length; i++)
		{
			bool open = i == 3;
			Ship s = At(open ? 100 : 0, open, hours[i]);
			SceneBuilder b = TestGame.Get<SceneBuilder>();
			Assert.Equal(preset[i], b.ambientType);
			Ambient a = b.ambient[preset[i]];
			Assert.Equal(a.colorAmbient, RenderSettings.ambientLight);
			Assert.Equal(a.colorSky, Shader.GetGlobalColor("_ColorSky"));
			Assert.Equal((a.fogEnd - a.fogStart) * (open ? 1.5f : 1), Shader.GetGlobalFloat("_FogLength"));
			Assert.Equal(((Material)Resources.Load("Materials/Hull_1")).GetColor("_Color"), new Color(a.colorWater.r, a.colorWater.g, a.colorWater.b, 1));
			Assert.Equal(open ? a.sunAngleHOW : a.sunAngleHBase, SceneBuilder.sunAngle);
			// The clouds served the cubemap and are gone with their prefabs; the sky dome is removed.
			Assert.False(b.cloudsPrefab || b.cirrusPrefab || b.skyDome);
			// The fleet: the player's ship at the start point.
			Assert.Equal(eParty.player, s.party);
			Assert.Same(s.manifest, Player.manifest.First(m => m.IsShip() && m.activeShip));
			if (!open) Assert.True(Vector3.Distance(GameObject.Find("StartPlayer").transform.position, s.transform.position) < 1);
		}
		// The clouds themselves: built in the first frame, under a root that lasts a moment.
		Player.hour = 12;
		EngineHost.Reset();
		EngineHost.LoadScene("sea");
		EngineHost.Frame();
		int clouds = Object.FindObjectsOfType(typeof(MeshRenderer)).Count(r => ((MeshRenderer)r).name.StartsWith("cloudsPrefab(Clone)"));
		Assert.InRange(clouds, 100, 400);
		EngineHost.Run(3);
		Assert.DoesNotContain(Object.FindObjectsOfType(typeof(MeshRenderer)), r => ((MeshRenderer)r).name.StartsWith("cloudsPrefab(Clone)"));
	}

	[Fact]
	public void WheelTurnsTheRudderWindAndSeaFollowTheShip()
	{
		Ship s = At(100, true);
		koloSterowe k = TestGame.Get<koloSterowe>();
		Steer rudder = s.GetComponentInChildren<Steer>();
		Yard yard = s.GetComponentsInChildren<Yard>().First(x => x.sailType == SailType.square);
		float yardY = yard.transform.localEulerAngles.y;
		float y = s.transform.eulerAngles.y;
		// D held: the wheel turns right, the rudder follows through SetStern, the ship turns right.
		TestGame.Steps("key=D:45");
		Assert.True(k.angle < -60 && s.stern > 25, k.angle + " " + s.stern);
		Assert.Equal(-s.stern, Mathf.DeltaAngle(0, rudder.transform.localEulerAngles.y), 3);
		Assert.True(Turned(y, s.transform) > 5);
		// Let go, the wheel comes back to the middle; the right button holds it hard over, a second press lets go.
		TestGame.Steps("frames=90");
		Assert.InRange(k.angle, -3, 3);
		y = s.transform.eulerAngles.y;
		TestGame.Steps("koloSterowe.KeepRight");
		Assert.True(k.angle < -80 && s.stern > 35 && Turned(y, s.transform) > 10);
		TestGame.Steps("koloSterowe.KeepRight", "frames=60");
		Assert.InRange(k.angle, -3, 3);
		// Dragged round against the clock: the wheel and the rudder turn left.
		Vector2 c = Screen(k.pCamera, k.kolo.position);
		Drag(c + new Vector2(0, 40), c + new Vector2(-28, 28), c + new Vector2(-40, 0), c + new Vector2(-28, -28));
		Assert.True(k.angle > 60 && s.stern < -25, k.angle + " " + s.stern);
		// With tilt steering chosen, the device tilted right turns the wheel right.
		MUI_data.Set(eCheck.steering_accelerometer, true);
		Input.acceleration = new Vector3(0.3f, 0, 0);
		TestGame.Steps("frames=60");
		MUI_data.Set(eCheck.steering_accelerometer, false);
		Input.acceleration = Vector3.zero;
		Assert.True(k.angle < -60 && s.stern > 25, k.angle + " " + s.stern);

		// Weather turns the wind after the ship's heading; the yards swing with it.
		float wind = Weather.windAngle;
		Vector3 start = s.transform.position;
		TestGame.Steps("frames=700");
		Assert.True(Mathf.Abs(Mathf.DeltaAngle(wind, Weather.windAngle)) > 3);
		Assert.NotEqual(yardY, yard.transform.localEulerAngles.y);
		Assert.Equal(Weather.windDir, Object.FindObjectOfType<Weather>().transform.forward);
		Assert.True(Vector3.Distance(start, s.transform.position) > 50);
		// The wave texture: three waves across, one up.
		Assert.Equal(0.25f, TestGame.Get<WaveGenerator>().tex.GetPixel(4, 0).r, 3);
		// The sea follows: the water plane to the cell under the ship, the bottom under it, fog and specular under the camera.
		Vector3 p = s.transform.position, cam = CameraMovement.CameraRoot.position;
		SeaMove water = TestGame.Get<SeaMove>();
		Assert.True(Mathf.Abs(water.transform.position.x - water.offsetX - p.x) <= 25 && Mathf.Abs(water.transform.position.z - p.z) <= 25);
		// (They move in Update, a frame behind the ship and the camera.)
		Near(new Vector3(p.x, -30, p.z), TestGame.Get<SeaBottom>().transform.position);
		Near(new Vector3(cam.x, 0, cam.z), TestGame.Get<SceneFogMove>().transform.position);
		Near(new Vector3(cam.x, 0, cam.z), TestGame.Get<WaterSpecularMove>().transform.position);
		Assert.Equal(SceneBuilder.sunAngle, TestGame.Get<WaterSpecularMove>().transform.eulerAngles.y, 3);
		Near(new Vector3(p.x, 0, p.z) + Weather.sunDir * 1.5f + new Vector3(0, -0.1f - Weather.sunDir.y * 1.5f, 0), s.GetComponentInChildren<ShipShadow>().transform.position);
		Assert.Equal(Mathf.Repeat(s.transform.eulerAngles.y - Weather.windAngle + 180, 360), Mathf.Repeat(TestGame.Get<Wind_Arrow>().transform.localEulerAngles.z, 360), 2);
	}

	[Fact]
	public void CameraOrbitsZoomsLooksThroughTheSpyglassAndShiftsTheWorldBack()
	{
		Ship s = At(100, true);
		CameraMovement cm = TestGame.Get<CameraMovement>();
		Camera cam = cm.GetComponent<Camera>();
		Transform center = ShipControl.GetShipCameraCenter();
		// A drag across the screen turns the camera round the ship.
		float yaw = cm.freeCameraRotator.localEulerAngles.y;
		Drag(new Vector2(500, 400), new Vector2(520, 400), new Vector2(560, 400), new Vector2(600, 400), new Vector2(640, 400));
		Assert.True(Mathf.Abs(Mathf.DeltaAngle(yaw, cm.freeCameraRotator.localEulerAngles.y)) > 5);
		Assert.True(Vector3.Distance(cam.transform.position, center.position) < 20);
		// Fingers pinched together zoom out, spread zoom in; below the ship's minimum zoom the view goes on deck.
		float dist = Vector3.Distance(cam.transform.position, center.position);
		Pinch(400, 250, 10);
		Assert.True(Vector3.Distance(cam.transform.position, center.position) > dist * 1.3f);
		Assert.False(CameraMovement.FirstPersonMode());
		Pinch(100, 600, 10);
		Assert.True(CameraMovement.FirstPersonMode());
		Near(ShipControl.Instance().Looker().position, cam.transform.position);
		Assert.Same(s.transform, ShipControl.Instance().Looker().parent);
		// The spyglass: from the eye at the rail, narrow, turned by drags.
		TestGame.Steps("CameraMovement.SpyglassOn");
		Drag(new Vector2(600, 400), new Vector2(610, 400), new Vector2(630, 400));
		Assert.Equal(31.5f, cam.fieldOfView, 3);
		Near(CameraMovement.zoomFrom.position, cam.transform.position);
		Assert.True(Vector3.Angle(CameraMovement.GetSpyglassDir(), cam.transform.forward) < 1);
		CameraMovement.SpyglassOff();
		Pinch(500, 100, 10);
		Assert.False(CameraMovement.FirstPersonMode());

		// Sailing on: once the camera is 350 units out, everything is moved back so the camera is at the origin;
		// the offset is kept, so the ship's place on the map goes on without a jump.
		TestGame.Steps("key=A:25");
		Vector3 map = Map.GetPlayerMapPos(), before = s.transform.position, offset = CameraMovement.worldOffset;
		for (int i = 0; i < 4000 && CameraMovement.worldOffset == offset; i++)
		{
			before = s.transform.position;
			map = Map.GetPlayerMapPos();
			EngineHost.Frame();
		}
		Vector3 shift = CameraMovement.worldOffset - offset;
		Assert.True(shift.magnitude >= 350, shift.ToString());
		Assert.True(Vector3.Distance(before + shift, s.transform.position) < 1);
		Assert.True(Vector3.Distance(map, Map.GetPlayerMapPos()) < 0.5f);
		Assert.True(new Vector2(cam.transform.position.x, cam.transform.position.z).magnitude < 20);

		// In town the camera looks at the town from 1 to 2.5 times away.
		At(100, false);
		cm = TestGame.Get<CameraMovement>();
		Assert.Equal(GameObject.Find("TownCenter").transform, CameraMovement.town);
		Assert.True(Vector3.Distance(cm.pointsGO.transform.position, CameraMovement.town.position) < 1);
		Pinch(700, 50, 20);
		Assert.Equal(2.5f, cm.freeCameraRotator.localScale.x);
	}

	[Fact]
	public void BroadsideHitsTheShipAbeamWithTheChosenShotAndReloads()
	{
		Ship s = At(100, true, 10, () => Player.manifest.First(m => m.IsShip()).upgrade.Add((int)eUpgrade.mortar));
		TestGame.Steps("frames=250");
		Assert.True(s.CanFire(batteryDirection.right));
		int balls = s.GetCargoCount((int)eCargo.ball), chain = s.GetCargoCount((int)eCargo.chainball);
		// Round shot from the HUD's fire button: the ship abeam is holed, its sails are whole. (At 40.35 a ball is first
		// seen in its hull past the centre line.)
		Ship e = Spawn(s, new Vector3(40.35f, 0, 0), eParty.spain, Id("sloop_1"));
		Ship far = Spawn(s, new Vector3(178, 0, 0), eParty.spain, Id("sloop_1"));
		far.gameObject.SendMessage("SetBehaviour", eAI.stay);
		EngineHost.Run(2);
		Assert.Equal("flag" + (int)eParty.spain, e.transform.Find("Flag").renderer.sharedMaterial.name);
		TestGame.Steps("ShipControl.Fire=right");
		// The side facing the shot (its left) is holed.
		Assert.True(e.HullCondition(false) < 1 && e.HullCondition(true) == 1 && e.SailConditionFront() == 1 && e.SailConditionBack() == 1);
		CannonBattery battery = s.GetComponentsInChildren<CannonBattery>().First(b => b.dir == batteryDirection.right);
		int guns = battery.GetCannonsCount();
		Assert.Equal(balls - guns, s.GetCargoCount((int)eCargo.ball));
		// The mortar fired with it: its shell comes down on the farther ship.
		Assert.Single(Object.FindObjectsOfType(typeof(CannonBall_Mortar)));
		// Reloading takes its time.
		Assert.False(s.CanFire(batteryDirection.right));
		TestGame.Steps("frames=200");
		Assert.True(far.HullCondition(false) < 1 || far.HullCondition(true) < 1);

		// Chain shot chosen: both batteries load it (their round shot goes back to the hold) and it tears the sails.
		// The right one had double shot on (the HUD's button), which only round shot takes: one chain ball a gun.
		battery.SetDouble(true);
		TestGame.Steps("ShipControl.SetAmmoAll=Chainball", "frames=300");
		Assert.Equal(balls - guns + 2 * guns, s.GetCargoCount((int)eCargo.ball));
		Assert.Equal(chain - 2 * guns, s.GetCargoCount((int)eCargo.chainball));
		Assert.True(s.CanFire(batteryDirection.right));
		float hull = e.HullCondition(false) + e.HullCondition(true);
		e.transform.position = s.transform.TransformPoint(new Vector3(40, 0, 0));
		e.transform.rotation = s.transform.rotation;
		TestGame.Get<ShipControl>().Fire(batteryDirection.right);
		var chainBalls = new System.Collections.Generic.HashSet<Object>();
		for (int i = 0; i < 60; i++)
		{
			EngineHost.Frame();
			chainBalls.UnionWith(Object.FindObjectsOfType(typeof(CannonBall)).Cast<CannonBall>().Where(b => b.ammo == eCargo.chainball));
		}
		Assert.Equal(guns, chainBalls.Count);
		Assert.True(e.SailConditionFront() + e.SailConditionBack() < 2);
		Assert.Equal(hull, e.HullCondition(false) + e.HullCondition(true));

		// A fort's ball (the fort stands in here) holes the side of the other ship that faces the shot.
		CannonBall_Fort.fireParty = eParty.pirate1;
		GameObject fb = new GameObject("FortBall");
		fb.AddComponent<Rigidbody>();
		fb.AddComponent<SphereCollider>().isTrigger = true;
		// The other ship far ahead, its left side facing the player's ship (and so the camera); the ball comes in from there.
		e.transform.position = s.transform.TransformPoint(new Vector3(0, 0, 300));
		e.transform.rotation = s.transform.rotation * Quaternion.Euler(0, -90, 0);
		fb.transform.position = e.transform.TransformPoint(new Vector3(-130, 5, 0));
		fb.transform.LookAt(e.transform.TransformPoint(new Vector3(0, 12, e.GetSpeed() * 1.5f)));
		CannonBall_Fort f = fb.AddComponent<CannonBall_Fort>();
		f.expl = f.sailExpl = (GameObject)Resources.Load("ExplCannon");
		f.waterExpl = (GameObject)Resources.Load("ExplWater");
		float left = e.HullCondition(false), right = e.HullCondition(true);
		TestGame.Steps("frames=60");
		Assert.True(e.HullCondition(false) < left && e.HullCondition(true) == right, e.HullCondition(false) + " " + e.HullCondition(true));
		Assert.False(fb);

		// Short of shot: one ball (and no other shot) loads one gun; each gun shot away leaves the battery counting the ones still loaded.
		s = At(100, true, 10, () =>
		{
			CargoHold h = Player.manifest.First(m => m.IsShip()).hold;
			for (int i = 0; i < 4; i++) h.Add((eCargo)i, (i == 0 ? 1 : 0) - h.GetCount((eCargo)i));
		});
		CannonBattery one = s.GetComponentsInChildren<CannonBattery>().First(b => b.GetCannonsCount() == 1);
		while (one.GetExistingCannons() > 1)
		{
			one.Hit();
			Assert.Equal(one.cannon.Count(c => c && c.HasAmmo()), one.GetCannonsCount());
		}
	}

	[Fact]
	public void EnemyShipAttacksWithItsBroadsideAndEscapes()
	{
		Ship s = At(100, true);
		// The player's sails taken in; astern and to the right, on the same course (downwind): told to attack, the
		// enemy turns to the player and fires when a battery bears.
		s.gameObject.SendMessage("Stop");
		Ship e = Spawn(s, new Vector3(60, 0, -120), eParty.pirate1, Id("sloop_1"));
		e.gameObject.SendMessage("SetBehaviour", eAI.attack);
		float dist = Vector3.Distance(s.transform.position, e.transform.position), side = 0, ahead = 0;
		for (int i = 0; i < 3600 && s.HullCondition(true) + s.HullCondition(false) == 2; i++)
		{
			EngineHost.Frame();
			Vector3 d = (s.transform.position - e.transform.position).normalized;
			side = Vector3.Dot(d, e.transform.right);
			ahead = Vector3.Dot(d, e.transform.forward);
		}
		Assert.True(s.HullCondition(true) + s.HullCondition(false) < 2);
		// It fired the battery that bore (a broadside, or a bow or stern chaser where it has one) and reloads it.
		Assert.True(Mathf.Max(Mathf.Abs(side), Mathf.Abs(ahead)) > 0.6f);
		batteryDirection bore = Mathf.Abs(side) > Mathf.Abs(ahead) ? (side > 0 ? batteryDirection.right : batteryDirection.left) : ahead > 0 ? batteryDirection.front : batteryDirection.back;
		Assert.False(e.CanFire(bore));
		Assert.True(Vector3.Distance(s.transform.position, e.transform.position) < dist * 0.7f);

		// Another, ahead and crossing the player's bow: told to escape, it turns away and sails off.
		s = At(100, true);
		s.gameObject.SendMessage("Stop");
		Ship r = Spawn(s, new Vector3(0, 0, 90), eParty.spain, Id("cutter_1"), 90);
		r.gameObject.SendMessage("SetBehaviour", eAI.escape);
		dist = Vector3.Distance(s.transform.position, r.transform.position);
		TestGame.Steps("frames=900");
		Vector3 away = (r.transform.position - s.transform.position).normalized;
		Assert.True(Vector3.Dot(r.transform.forward, away) > 0.5f);
		Assert.True(Vector3.Distance(s.transform.position, r.transform.position) > dist * 1.5f);
	}

	[Fact]
	public void ShipsOnATurnedCourseKeepItAndMakeWayCloseHauled()
	{
		// Dead ahead on a course turned from the world's axes, wind astern, told to escape: its side probes pass
		// its own bow, so it sails straight on.
		Ship s = At(100, true);
		s.gameObject.SendMessage("Stop");
		s.transform.rotation = Quaternion.Euler(0, 45, 0);
		Weather.SetWindDirection(-s.transform.forward);
		Ship r = Spawn(s, new Vector3(0, 0, 150), eParty.spain, Id("sloop_1"));
		r.gameObject.SendMessage("SetBehaviour", eAI.escape);
		float off = 0;
		for (int i = 0; i < 300; i++) { EngineHost.Frame(); off = Mathf.Max(off, Mathf.Abs(Turned(45, r.transform))); }
		Assert.True(off < 3, "turned " + off);

		// The player's ship close-hauled where ShipAI turns back from the dead angle still makes way.
		s.gameObject.SendMessage("FullSail");
		float a = System.MathF.Acos(-0.9f * s.deadAngleCos) * Mathf.Rad2Deg;
		for (int i = 0; i < 300; i++) { Weather.SetWindDirection(-(Quaternion.Euler(0, a, 0) * s.transform.forward)); EngineHost.Frame(); }
		Assert.True(s.GetSpeed() > 3, "speed " + s.GetSpeed());
	}
}
