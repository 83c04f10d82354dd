/*
 * Drives the main camera each frame in one of four ways: a town view, a spyglass view, a
 * first-person view from the ship and an orbiting view around it. Update recentres the world and
 * records drag input. LateUpdate then picks the ship to follow, eases the pivot pointsGO toward it
 * and places the camera from freeCameraRotator and freeCameraPos. The zoom value is written as the
 * uniform scale of freeCameraRotator. Static fields pass state to and from other classes:
 * CameraRoot for distance tests, the spyglass flag and direction, the resetLerp and
 * resetFirstPerson requests, and worldOffset, the total shift applied by recentring.
 */
using System;
using System.Collections;
using UnityEngine;
using Object = UnityEngine.Object;

public class CameraMovement : MonoBehaviour
{
	/// <summary>
	/// Base distance for LOD2, which tests against 30 percent of it: 90 units at the default.
	/// </summary>
	[NonSerialized]
	public static float lodDist = 300f;
	
	/// <summary>
	/// Spyglass zoom level, kept between 0 and 1; it maps to a field of view from 60 degrees down
	/// to 3.
	/// </summary>
	[NonSerialized]
	public static float zoomSpyglass = 0.5f;
	
	/// <summary>
	/// When false, drag and zoom input leave the orbit, first-person and town views unchanged.
	/// </summary>
	[NonSerialized]
	public static bool moveEnabled = true;
	
	public bool freeCamera = true;
	
	public Transform cubemap;
	
	public GameObject pointsGO;
	
	public Transform freeCameraRotator;
	
	public Transform freeCameraPos;
	
	/// <summary>
	/// Marker transforms whose renderers Start hides; NextCamera cycles index through this array.
	/// </summary>
	public Transform[] point;
	
	public float delay = 0.9f;
	
	private int index;
	
	/// <summary>
	/// Uniform scale given to freeCameraRotator; a value below the ship's minZoom selects
	/// first-person view.
	/// </summary>
	private float zoom = 1f;
	
	/// <summary>
	/// Pitch in degrees of freeCameraRotator while looking down, kept within 0 to 50 on a ship and
	/// 25 to 80 in town.
	/// </summary>
	private float view = 25f;
	
	/// <summary>
	/// Pitch of freeCameraPos once view has reached 0, kept within -30 to 0 for looking upward.
	/// </summary>
	private float view2;
	
	/// <summary>
	/// True while vertical drag drives view, false while it drives view2.
	/// </summary>
	private bool lookDown = true;
	
	private bool move;
	
	private Transform follow;
	
	private Camera myCamera;
	
	/// <summary>
	/// When set, LateUpdate hands control to TownCamera, which orbits this transform.
	/// </summary>
	[NonSerialized]
	public static Transform town;
	
	/// <summary>
	/// Spyglass eye point; the camera is placed here while the spyglass is on.
	/// </summary>
	[NonSerialized]
	public static Transform zoomFrom;
	
	/// <summary>
	/// Set in Awake to this camera's transform so that static distance tests can measure from it.
	/// </summary>
	[NonSerialized]
	public static Transform CameraRoot;
	
	[NonSerialized]
	private static bool spyglass;
	
	[NonSerialized]
	private static Vector3 spyglassDir;
	
	/// <summary>
	/// Request to snap the camera on the next LateUpdate: 1 also turns the orbit to yaw 270 and 2
	/// turns it to yaw 0; LateUpdate sets it back to 0.
	/// </summary>
	[NonSerialized]
	public static int resetLerp;
	
	/// <summary>
	/// Request to leave first-person view; LateUpdate consumes it once.
	/// </summary>
	[NonSerialized]
	public static bool resetFirstPerson;
	
	public float zoomMax = 2.5f;

	public bool testingScreenshots;

	[NonSerialized]
	private static bool firstPerson;
	
	[NonSerialized]
	public static Vector3 backFromTreasureIslandWorldOffset;
	
	public bool drag;
	
	public Vector2 vDrag;
	
	/// <summary>
	/// Running total of the shifts applied by ResetWorldToZero since Start cleared it.
	/// </summary>
	[NonSerialized]
	public static Vector3 worldOffset;
	
	static CameraMovement()
	{
		backFromTreasureIslandWorldOffset = Vector3.zero;
		worldOffset = Vector3.zero;
	}
	
	public static bool Spyglass()
	{
		return spyglass;
	}
	
	public static void SpyglassOn()
	{
		spyglass = true;
	}
	
	public static void SpyglassOff()
	{
		spyglass = false;
	}
	
	public static void SetSpyglassDir(Vector3 d)
	{
		spyglassDir = d;
	}
	
	public static Vector3 GetSpyglassDir()
	{
		return spyglassDir;
	}
	
	/// <summary>
	/// Returns true when pos is farther from the camera than 100 plus 100 times the LOD setting,
	/// and false whenever the spyglass is on. Comparing squared lengths avoids a square root: a
	/// setting of 0.5 gives a range of 150, so a point 200 units away (40000 &gt; 22500) counts as
	/// far.
	/// </summary>
	public static bool LOD(Vector3 pos)
	{
		int result;
		if (spyglass)
		{
			result = 0;
		}
		else
		{
			float range = 100 + 100 * MUI_data.GetFloat(eSlider.SettingsLOD);
			result = ((pos - CameraRoot.position).sqrMagnitude <= range * range ? 0 : 1);
		}
		return result != 0;
	}
	
	/// <summary>
	/// Same test as LOD but with a fixed range of 30 percent of lodDist, which is 90 units by
	/// default.
	/// </summary>
	public static bool LOD2(Vector3 pos)
	{
		int result;
		if (spyglass)
		{
			result = 0;
		}
		else
		{
			float range = lodDist * 0.3f;
			result = ((pos - CameraRoot.position).sqrMagnitude <= range * range ? 0 : 1);
		}
		return result != 0;
	}
	
	public static void SetBackFromTreasureIslandWorldOffset(Vector3 offset)
	{
		backFromTreasureIslandWorldOffset = offset;
	}
	
	public virtual void Awake()
	{
		// A pending offset is subtracted from the start position once and then cleared, so a later
		// Awake does not apply it again.
		if (backFromTreasureIslandWorldOffset != Vector3.zero)
		{
			transform.position = transform.position - backFromTreasureIslandWorldOffset;
			backFromTreasureIslandWorldOffset = Vector3.zero;
		}
		CameraRoot = transform;
		// Detached from its parent so its world pose is set only by the easing in LateUpdate and
		// TownCamera.
		pointsGO.transform.parent = null;
		myCamera = (Camera)gameObject.GetComponent(typeof(Camera));
		// Open-world scenes get a far clip plane of 2100, all others 1100.
		if (Player.openWorld)
		{
			myCamera.farClipPlane = 2100;
		}
		else
		{
			myCamera.farClipPlane = 1100;
		}
	}
	
	/// <summary>
	/// Hides the helper markers and the two rig objects, and applies the starting pitch of 25
	/// degrees held in view.
	/// </summary>
	public IEnumerator Start()
	{
		worldOffset = Vector3.zero;
		Transform[] points = point;
		int i = 0;
		for (int length = points.Length; i < length; i++)
		{
			points[i].renderer.enabled = false;
		}
		Vector3 angles = freeCameraRotator.localEulerAngles;
		angles.x = view;
		freeCameraRotator.localEulerAngles = angles;
		freeCameraRotator.renderer.enabled = false;
		freeCameraPos.renderer.enabled = false;
		yield return new WaitForSeconds(5);
	}
	
	public virtual void ResetWorldToZero()
	{
		// Integer conversion truncates toward zero, so a shift happens only once x or z is at
		// least 350 units from the origin. At x = 400, z = 100, every root transform moves by
		// (-400, 0, -100), which brings the camera back to x = 0, z = 0 with its height unchanged,
		// and Player receives the same shift.
		int cellX = (int)(transform.position.x / 350);
		int cellZ = (int)(transform.position.z / 350);
		if (cellX != 0 || cellZ != 0)
		{
			Vector3 shift = new Vector3(-transform.position.x, 0, -transform.position.z);
			worldOffset += shift;
			Transform[] transforms = (Transform[])Object.FindObjectsOfType(typeof(Transform));
			int i = 0;
			for (int length = transforms.Length; i < length; i++)
			{
				// Only root objects are moved; their children follow.
				if (transforms[i].parent == null)
				{
					transforms[i].position = transforms[i].position + shift;
				}
			}
			Player.OnOffsetPositions(shift);
		}
	}
	
	/// <summary>
	/// Steps index forward or back through point, wrapping at both ends; a step of 0 counts as
	/// backward.
	/// </summary>
	public virtual void NextCamera(int step)
	{
		if (step > 0)
		{
			index = (index + 1) % point.Length;
		}
		else if (index != 0)
		{
			index--;
		}
		else
		{
			index = point.Length - 1;
		}
	}
	
	/// <summary>
	/// Runs after Update so the camera uses this frame's ship pose. A multiplayer observer follows
	/// a ship from the other team with shouldSlerpRotation set, which also keeps it out of the
	/// first-person and spyglass views. Every other player follows their own ship's camera centre.
	/// With no ship, nothing moves.
	/// </summary>
	public void LateUpdate()
	{
		Ship ship = null;
		Transform target = null;
		bool shouldSlerpRotation = false;
		if (MultiplayerGame.instance && MultiplayerGame.instance.IsLocalPlayerObserver())
		{
			ship = MultiplayerGame.instance.GetOtherTeamShipToFollow();
			if (!ship)
			{
				return;
			}
			target = ship.transform;
			shouldSlerpRotation = true;
		}
		else
		{
			ship = ShipControl.GetShip();
			if (!ship)
			{
				return;
			}
			target = ShipControl.GetShipCameraCenter();
		}
		if (town)
		{
			TownCamera();
		}
		else
		{
			if (!ship)
			{
				return;
			}
			// A reset request turns the orbit to a fixed yaw before the pivot snaps to the ship
			// below.
			if (resetLerp != 0)
			{
				if (resetLerp == 1)
				{
					Vector3 angles = freeCameraRotator.localEulerAngles;
					angles.y = 270;
					freeCameraRotator.localEulerAngles = angles;
				}
				else
				{
					Vector3 angles = freeCameraRotator.localEulerAngles;
					angles.y = 0;
					freeCameraRotator.localEulerAngles = angles;
				}
			}
			// minZoom scales with ship length: a sizeV.z of 70 gives 0.9.
			float minZoom = 0.45f * ship.sizeV.z / 35;
			cubemap.transform.position = base.transform.position;
			if (follow != target)
			{
				follow = target;
			}
			// The target pivot height rises 5 units per unit of zoom.
			Vector3 desiredPosition = follow.position + Vector3.up * (zoom * 5);
			float sqrDistance = (pointsGO.transform.position - desiredPosition).sqrMagnitude;
			// Easing speeds up close to the target: 10 divided by the squared gap adds little at a
			// distance, and the result is kept within 0.1 to 1. At 60 frames per second and a
			// 10-unit gap, 0.0167 times 3.1 is about 0.05, so 0.1 is used; a zero gap gives
			// infinity, which clamps to 1.
			float lerpFactor = Mathf.Clamp(Time.deltaTime * (3f + 10f / sqrDistance), 0.1f, 1f);
			// When time is nearly stopped or a reset is pending, the pivot jumps straight to its
			// target; a zero frame time leaves it where it is.
			if (Time.timeScale < 0.1f || resetLerp != 0)
			{
				pointsGO.transform.position = desiredPosition;
			}
			else if (!(Time.deltaTime <= 0))
			{
				pointsGO.transform.position = Vector3.Lerp(pointsGO.transform.position, desiredPosition, lerpFactor);
			}
			if (resetLerp != 0)
			{
				pointsGO.transform.rotation = follow.rotation;
			}
			else
			{
				pointsGO.transform.rotation = Quaternion.Lerp(pointsGO.transform.rotation, follow.rotation, Time.deltaTime);
			}
			// Observers cannot zoom into first-person view.
			if (zoom < minZoom && shouldSlerpRotation)
			{
				zoom = minZoom;
			}
			// Drag arrives in pixels; dividing by screen height makes turning independent of
			// resolution, about 0.093 degrees per pixel at 1080 lines.
			float dragScale = 100f / Screen.height;
			// Screenshot mode: F10 toggles free flight, and leaving free flight snaps the pivot
			// back to the ship.
			if (Platform.testScreenshotsActive)
			{
				if (Input.GetKeyDown(KeyCode.F10))
				{
					if (testingScreenshots)
					{
						testingScreenshots = false;
						pointsGO.transform.position = desiredPosition;
						pointsGO.transform.rotation = follow.rotation;
					}
					else
					{
						testingScreenshots = true;
					}
				}
				// During free flight the arrows move across the ground plane and keypad plus and
				// minus change height, at 5 units per second or 25 with Ctrl. Unscaled time keeps
				// this working while the game is paused. The return skips every other view and the
				// clearing of resetLerp.
				if (testingScreenshots)
				{
					if (drag && moveEnabled)
					{
						base.transform.Rotate(0, vDrag.x * dragScale, 0, Space.Self);
						base.transform.Rotate(-vDrag.y * dragScale, 0, 0);
					}
					float moveRight = 0;
					float moveForward = 0;
					float moveUp = 0;
					if (Input.GetKey(KeyCode.LeftArrow))
					{
						moveRight = -1;
					}
					else if (Input.GetKey(KeyCode.RightArrow))
					{
						moveRight = 1;
					}
					if (Input.GetKey(KeyCode.UpArrow))
					{
						moveForward = 1;
					}
					else if (Input.GetKey(KeyCode.DownArrow))
					{
						moveForward = -1;
					}
					if (Input.GetKey(KeyCode.KeypadPlus))
					{
						moveUp = 1;
					}
					else if (Input.GetKey(KeyCode.KeypadMinus))
					{
						moveUp = -1;
					}
					float speed = 5f;
					if (Input.GetKey(KeyCode.LeftControl) || Input.GetKey(KeyCode.RightControl))
					{
						speed = 25f;
					}
					moveRight *= Time.unscaledDeltaTime * speed;
					moveUp *= Time.unscaledDeltaTime * speed;
					moveForward *= Time.unscaledDeltaTime * speed;
					Vector3 forward = base.transform.forward;
					// Flattening forward keeps arrow movement level whatever the camera's pitch.
					forward.y = 0;
					forward = forward.normalized;
					base.transform.position = base.transform.position + (forward * moveForward + base.transform.right * moveRight);
					float height = base.transform.position.y + moveUp;
					Vector3 position = base.transform.position;
					position.y = height;
					base.transform.position = position;
					return;
				}
			}
			if (resetFirstPerson)
			{
				resetFirstPerson = false;
				if (firstPerson)
				{
					// Leaving first person puts zoom a third of the way from minZoom to zoomMax:
					// with 0.9 and 2.5, that is about 1.43.
					zoom = minZoom + (zoomMax - minZoom) / 3f;
					freeCameraRotator.localScale = new Vector3(zoom, zoom, zoom);
				}
			}
			if (spyglass && !shouldSlerpRotation)
			{
				// Spyglass view: the camera sits at zoomFrom looking along spyglassDir, with a
				// field of view of 60 at zoomSpyglass 0 and 3 at 1.
				base.transform.position = zoomFrom.position;
				base.transform.LookAt(base.transform.position + spyglassDir);
				myCamera.fieldOfView = 60 - zoomSpyglass * 57;
				if (MUI_Input.zoom)
				{
					zoomSpyglass = Mathf.Clamp(zoomSpyglass + MUI_Input.zoomVal * 0.1f, 0.0f, 1f);
				}
				// The viewport is narrowed to a centred band: on 1920 by 1080, (840 / 3840) times
				// 0.8 is 0.175, which leaves a width of 0.65.
				float margin = (Screen.width - Screen.height) / (2f * Screen.width) * 0.8f;
				myCamera.rect = new Rect(margin, 0.0f, 1 - margin * 2, 1f);
			}
			else if (!(zoom >= minZoom) && !shouldSlerpRotation)
			{
				// First-person view, used while zoom is below minZoom: the camera turns at the
				// ship's turn rate and sits at the looker, and zooming back to minZoom or above
				// returns to the orbit view.
				firstPerson = true;
				ShipControl.Instance().UpdateLooker(base.transform.forward);
				base.transform.Rotate(0, ship.turnSpeed * Time.deltaTime, 0, Space.Self);
				base.transform.position = ShipControl.Instance().Looker().position;
				if (drag && moveEnabled && !LockGameInput.IsLockedCamera())
				{
					Vector3 mousePosition = Input.mousePosition;
					// Drags in the bottom-right quarter of the screen are ignored.
					if (mousePosition.x < Screen.width * 0.75f || !(mousePosition.y <= Screen.height * 0.25f))
					{
						base.transform.Rotate(0, vDrag.x * dragScale, 0, Space.Self);
						base.transform.Rotate(-vDrag.y * dragScale, 0, 0);
					}
				}
				if (MUI_Input.zoom && moveEnabled && !LockGameInput.IsLockedCamera())
				{
					// The upper limit of 3 lets one zoom step leave first person; the lower limit
					// sits 0.1 below minZoom.
					zoom = Mathf.Clamp(zoom - MUI_Input.zoomVal * 0.2f, minZoom - 0.1f, 3f);
				}
				myCamera.rect = new Rect(0.0f, 0.0f, 1f, 1f);
				myCamera.fieldOfView = 60f;
			}
			else
			{
				// Orbit view: freeCameraRotator turns and pitches, its scale follows zoom, and the
				// camera copies the pose of freeCameraPos.
				firstPerson = false;
				myCamera.fieldOfView = 60f;
				myCamera.rect = new Rect(0.0f, 0.0f, 1f, 1f);
				if (drag && moveEnabled && !LockGameInput.IsLockedCamera())
				{
					Vector3 mousePosition = Input.mousePosition;
					if (mousePosition.x < Screen.width * 0.75f || !(mousePosition.y <= Screen.height * 0.25f))
					{
						freeCameraRotator.Rotate(0, vDrag.x * dragScale, 0, Space.Self);
						if (Player.IsInTown())
						{
							// In town the zoom limit depends on facing: 1 + dot(forward, -world
							// forward) runs from 0 to 2, so facing world forward gives zoomMax =
							// minZoom, and facing the opposite way gives minZoom + 2 * (3 -
							// minZoom).
							float behind = 1 + Vector3.Dot(freeCameraRotator.forward, -Vector3.forward);
							zoomMax = minZoom + behind * (3f - minZoom);
							if (!(zoom < zoomMax))
							{
								zoom = zoomMax;
								freeCameraRotator.localScale = new Vector3(zoom, zoom, zoom);
							}
						}
						else
						{
							zoomMax = 3.2f;
						}
						// Pitch works in two stages. view tilts the rotator down between 50 and 0,
						// and dragging past 0 carries the overshoot into view2, which tilts
						// freeCameraPos up as far as -30. Dragging view2 above 0 passes the excess
						// back: view2 at -2 moved by +5 gives view 3.
						if (lookDown)
						{
							view -= vDrag.y * dragScale;
							if (view > 50)
							{
								view = 50;
							}
							if (view < 0)
							{
								view2 = view;
								view = 0;
								lookDown = false;
							}
							Vector3 angles = freeCameraRotator.localEulerAngles;
							angles.x = view;
							freeCameraRotator.localEulerAngles = angles;
						}
						else
						{
							view2 -= vDrag.y * dragScale;
							if (view2 < -30)
							{
								view2 = -30;
							}
							if (view2 > 0)
							{
								view = view2;
								view2 = 0;
								lookDown = true;
							}
							Vector3 angles = freeCameraPos.localEulerAngles;
							angles.x = view2;
							freeCameraPos.localEulerAngles = angles;
						}
					}
				}
				if (MUI_Input.zoom && moveEnabled && !LockGameInput.IsLockedCamera())
				{
					// Observers stop at minZoom; others may go 0.1 below it, which switches to
					// first-person view on the next frame.
					zoom = Mathf.Clamp(zoom - MUI_Input.zoomVal * 0.2f, minZoom - 0.1f, zoomMax);
					if (!(zoom >= minZoom) && shouldSlerpRotation)
					{
						zoom = minZoom;
					}
					freeCameraRotator.localScale = new Vector3(zoom, zoom, zoom);
					if (zoom < minZoom)
					{
						// Below minZoom, ShipControl receives the ship's right vector through
						// LunetaLooker before first-person view begins on the next frame.
						ShipControl.Instance().LunetaLooker(ship.transform.right);
					}
				}
				base.transform.position = freeCameraPos.position;
				base.transform.rotation = freeCameraPos.rotation;
			}
			// The reset request is consumed once the chosen view has applied it.
			resetLerp = 0;
		}
	}
	
	public static bool FirstPersonMode()
	{
		return firstPerson;
	}
	
	/// <summary>
	/// Town view: eases the pivot toward town at a fixed rate, keeps zoom within 1 to 2.5 and pitch
	/// within 25 to 80, and ignores drags in the right quarter of the screen. view2 and lookDown
	/// are reset so that the ship view resumes in the look-down stage.
	/// </summary>
	public virtual void TownCamera()
	{
		int minZoom = 1;
		float maxZoom = 2.5f;
		if (follow != town)
		{
			follow = town;
		}
		view2 = 0;
		lookDown = true;
		float lerpFactor = Mathf.Clamp(Time.deltaTime * 3f, 0.1f, 1f);
		pointsGO.transform.position = Vector3.Lerp(pointsGO.transform.position, follow.position, lerpFactor);
		pointsGO.transform.rotation = Quaternion.Lerp(pointsGO.transform.rotation, follow.rotation, Time.deltaTime);
		if (!(zoom >= minZoom))
		{
			zoom = minZoom;
			freeCameraRotator.localScale = new Vector3(zoom, zoom, zoom);
		}
		if (!(zoom <= maxZoom))
		{
			zoom = maxZoom;
			freeCameraRotator.localScale = new Vector3(zoom, zoom, zoom);
		}
		float dragScale = 100f / Screen.height;
		myCamera.fieldOfView = 60f;
		myCamera.rect = new Rect(0.0f, 0.0f, 1f, 1f);
		if (drag && moveEnabled && !LockGameInput.IsLockedCamera())
		{
			if (!(Input.mousePosition.x >= Screen.width * 0.75f))
			{
				freeCameraRotator.Rotate(0, vDrag.x * dragScale, 0, Space.Self);
				view -= vDrag.y * dragScale;
				view = Mathf.Clamp(view, 25f, 80f);
				Vector3 angles = freeCameraRotator.localEulerAngles;
				angles.x = view;
				freeCameraRotator.localEulerAngles = angles;
			}
		}
		if (MUI_Input.zoom && moveEnabled && !LockGameInput.IsLockedCamera())
		{
			zoom = Mathf.Clamp(zoom - MUI_Input.zoomVal * 0.2f, minZoom, maxZoom);
			freeCameraRotator.localScale = new Vector3(zoom, zoom, zoom);
		}
		base.transform.position = freeCameraPos.position;
		base.transform.rotation = freeCameraPos.rotation;
	}
	
	/// <summary>
	/// Runs before LateUpdate: recentres the world, then either turns the spyglass directly or
	/// records this frame's drag in drag and vDrag for the other views.
	/// </summary>
	public virtual void Update()
	{
		ResetWorldToZero();
		if (spyglass && MUI_Input.drag)
		{
			// Spyglass turning scales with the field of view, so a narrow view turns slower: a
			// 108-pixel drag on 1080 lines at 30 degrees gives 0.1 times 90, which is 9 degrees.
			Vector2 delta = MUI_Input.vDrag * 1f / Screen.height;
			delta *= myCamera.fieldOfView * 3;
			base.transform.Rotate(0.0f, delta.x, 0.0f);
			base.transform.Rotate(-delta.y, 0.0f, 0.0f);
			// Euler x runs from 0 to 360, so 20 to 180 means looking down and 180 to 340 means
			// looking up; both are limited to 20 degrees.
			float pitch = base.transform.localEulerAngles.x;
			if (!(pitch <= 180) && !(pitch >= 340))
			{
				Vector3 angles = base.transform.localEulerAngles;
				angles.x = 340;
				base.transform.localEulerAngles = angles;
			}
			if (!(pitch >= 180) && !(pitch <= 20))
			{
				Vector3 angles = base.transform.localEulerAngles;
				angles.x = 20;
				base.transform.localEulerAngles = angles;
			}
			spyglassDir = base.transform.forward;
			ShipControl.UpdateLunetaLooker(spyglassDir);
		}
		else if (MUI_Input.drag)
		{
			drag = true;
			vDrag = MUI_Input.vDrag;
		}
		else
		{
			drag = false;
			vDrag = Vector2.zero;
			// Touch fallback: moved touches outside the right quarter and the bottom 30 percent
			// are summed, each rescaled from its own interval to this frame's time.
			if (Input.touchCount > 0)
			{
				int i = 0;
				for (; i < Input.touchCount; i++)
				{
					if (Input.GetTouch(i).phase != TouchPhase.Moved)
					{
						continue;
					}
					Touch touch = Input.GetTouch(i);
					if (!(touch.position.x >= Screen.width * 0.75f) && !(touch.position.y <= Screen.height * 0.3f))
					{
						if (!(touch.deltaTime <= 0))
						{
							vDrag += touch.deltaPosition * (Time.deltaTime / touch.deltaTime);
						}
						drag = true;
					}
				}
			}
		}
	}

	/// <summary>
	/// on requests a snap to yaw 270, off a snap to yaw 0.
	/// </summary>
	public static void ResetCameraOnSetShipBookMode(bool on)
	{
		resetLerp = ((!on) ? 2 : 1);
	}
	
	/// <summary>
	/// Asks the next LateUpdate to leave first-person view once.
	/// </summary>
	public static void ResetCameraOnChangeShipBook()
	{
		resetFirstPerson = true;
	}
}
