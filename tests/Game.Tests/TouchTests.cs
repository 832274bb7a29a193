/*
 * Drives the touch managers through scripted frames and checks both the Lua callbacks and the main
 * camera. Start loads the recording script and sets a 2000 by 1500 pixel map. Frame then sets the
 * fingers for one frame and advances it. Seen hands back the events gathered since its last call
 * and clears them. The static TouchMgr members set in one step, such as isHoldObject or a layer
 * limit, stay in effect for the steps after it.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using XLua;
using Xunit;

/// <summary>
/// Touches given through Host.SetTouches reach TouchMgr / TouchMgr_perspective in the boot scene; Lua
/// records each event as "kind:hit;" in `seen` and its world position in `at`. Screen 1280x720, so after
/// SetMapSize(0, 0, 2000, 1500) the orthographic camera rests at (6.4, 3.6, -10) and pixel p is world p/100.
/// </summary>
public class TouchTests
{
	/// <summary>
	/// Each handler appends its kind and the hit object's name, or nil, to `seen` and overwrites
	/// `at`, so `at` holds the position of the latest event of any kind.
	/// </summary>
	const string Lua = @"seen = ''
local function rec(kind)
	return function(x, y, z, hit)
		seen = seen .. kind .. ':' .. (hit and hit.name or 'nil') .. ';'
		at = string.format('%.2f,%.2f,%.2f', x, y, z)
	end
end
OnTouchPress, OnTouchMove, OnTouchRelease, OnTouchHold = rec('press'), rec('move'), rec('release'), rec('hold')";

	static LuaEnv Start()
	{
		LuaEnv env = Boot.Start(Lua);
		// At 100 pixels per unit the map is 20 by 15 units, and with a half view of 6.4 by 3.6 the
		// camera's x is held at or below 20 - 6.4 = 13.6 and its y at or above 3.6, which the
		// clamp checks rely on.
		env.DoString("CS.TouchMgr.SetMapSize(0, 0, 2000, 1500)", "map", null);
		return env;
	}

	static void Frame(params (int id, TouchPhase phase, float x, float y)[] touches)
	{
		// Each tuple becomes one Touch with its finger id, phase and pixel position; several
		// tuples make a multi-finger frame such as a pinch.
		Host.SetTouches(Array.ConvertAll(touches, t => new Touch(t.id, t.phase, new Vector2(t.x, t.y))));
		Host.Frame();
	}

	static void Tap(float x, float y)
	{
		Frame((0, TouchPhase.Began, x, y));
		Frame((0, TouchPhase.Ended, x, y));
	}

	static string Seen(LuaEnv env)
	{
		string s = env.Global.Get<string>("seen");
		// Clearing here keeps each assertion limited to the events since the previous call.
		env.Global.Set("seen", "");
		return s;
	}

	// The boot scene with TouchMgr_perspective in place of TouchMgr and a perspective camera (60 degrees).
	static void Perspective()
	{
		GameObject game = GameObject.Find("Game");
		UnityEngine.Object.Destroy(game.GetComponent<TouchMgr>());
		// The perspective test reads the camera z right after this method without a frame, so the
		// camera is switched before the manager is added.
		Camera.main.orthographic = false;
		game.AddComponent<TouchMgr_perspective>();
	}

	static Vector3 Cam { get { return Camera.main.transform.position; } }

	static GameObject Box(string name, Vector3 at, int layer = 0)
	{
		GameObject go = new GameObject(name);
		go.layer = layer;
		go.transform.position = at;
		// Half a unit on each side, so a tap must land within 0.25 units, 25 pixels at the
		// starting zoom, of the centre.
		go.AddComponent<BoxCollider>().size = new Vector3(0.5f, 0.5f, 0.5f);
		return go;
	}

	/// <summary>
	/// Pixel (100, 100) maps to world 6.4 - 6.4 + 100/100 = 1 on each axis, and the reported z is
	/// the camera's -10. A 4-pixel move still ends in a release, while a 6-pixel move reports none,
	/// so the tap tolerance lies between those distances.
	/// </summary>
	[Fact]
	public void Tap_ReachesLuaWithWorldPositionAndHitObject()
	{
		LuaEnv env = Start();
		Box("House", new Vector3(1, 1, 0));
		Tap(100, 100);
		Assert.Equal("press:House;release:House;", Seen(env));
		Assert.Equal("1.00,1.00,-10.00", env.Global.Get<string>("at"));
		Frame((0, TouchPhase.Began, 500, 500));
		Frame((0, TouchPhase.Moved, 504, 500));
		Frame((0, TouchPhase.Ended, 504, 500));
		Assert.Equal("press:nil;move:nil;release:nil;", Seen(env));
		Frame((0, TouchPhase.Began, 500, 500));
		Frame((0, TouchPhase.Moved, 506, 500));
		Frame((0, TouchPhase.Ended, 506, 500));
		Assert.Equal("press:nil;move:nil;", Seen(env));
	}

	/// <summary>
	/// From (10, 7), moving the finger from (600, 300) to (500, 250) is -100 and -50 pixels, so the
	/// camera moves the other way by 1 and 0.5 to (11, 7.5). A first Moved with no shift reports
	/// hold instead of move. The jump to (-2000, 2000) asks for +25 and -17.5 units and clamps to
	/// (13.6, 3.6), and ending a drag gives no release event.
	/// </summary>
	[Fact]
	public void Drag_PansAgainstFingerWithinMap_HoldAndHeldObjectKeepCamera()
	{
		LuaEnv env = Start();
		TouchMgr.AdjustCameraPosition(10, 7);
		Frame((0, TouchPhase.Began, 600, 300));
		Frame((0, TouchPhase.Moved, 600, 300));
		Frame((0, TouchPhase.Moved, 500, 250));
		Assert.Equal("press:nil;hold:nil;move:nil;", Seen(env));
		Assert.Equal(11f, Cam.x, 3);
		Assert.Equal(7.5f, Cam.y, 3);
		Frame((0, TouchPhase.Moved, -2000, 2000));
		Assert.Equal(new Vector3(13.6f, 3.6f, -10), Cam);
		Frame((0, TouchPhase.Ended, -2000, 2000));
		Assert.Equal("move:nil;", Seen(env));
		// While the flag is set the drag still reaches Lua but the camera stays put; it is cleared
		// before the assertions so later steps pan again.
		TouchMgr.isHoldObject = true;
		Frame((0, TouchPhase.Began, 600, 300));
		Frame((0, TouchPhase.Moved, 700, 400));
		TouchMgr.isHoldObject = false;
		Assert.Equal("press:nil;move:nil;", Seen(env));
		Assert.Equal(new Vector3(13.6f, 3.6f, -10), Cam);
	}

	/// <summary>
	/// Four 20-pixel moves to the left pan the camera 0.8 units to 10.8. After release x keeps
	/// growing in shrinking steps and comes to rest within 40 frames, short of the 13.6 bound,
	/// while y stays at 7.
	/// </summary>
	[Fact]
	public void Fling_KeepsCameraMovingAfterReleaseAndSlowsToAStop()
	{
		Start();
		TouchMgr.AdjustCameraPosition(10, 7);
		Frame((0, TouchPhase.Began, 600, 300));
		for (int i = 1; i <= 4; i++)
		{
			Frame((0, TouchPhase.Moved, 600 - 20 * i, 300));
		}
		Assert.Equal(10.8f, Cam.x, 3);
		Frame((0, TouchPhase.Ended, 520, 300));
		float[] x = new float[40];
		for (int i = 0; i < x.Length; i++)
		{
			x[i] = Cam.x;
			Host.Frame();
		}
		// The first sample is already past 10.8, and the step between samples shrinks while
		// staying positive.
		Assert.True(x[0] > 10.8f && x[1] - x[0] > x[2] - x[1] && x[2] - x[1] > 0);
		Assert.Equal(x[38], x[39]);
		Assert.True(x[39] > x[2] && x[39] < 13.6f);
		Assert.Equal(7f, Cam.y, 3);
	}

	/// <summary>
	/// The fingers go from 200 to 300 to 400 pixels apart, but only one 100-pixel widening is
	/// counted: at speed 1 the size drops by 100 * 0.01 to 2.6, and _scale becomes 2.6 / 3.6.
	/// </summary>
	[Fact]
	public void Pinch_ZoomsWithinRangeAtSpeed_ScaleBoundsAndScaleWithCameraFollow()
	{
		Start();
		GameObject units = new GameObject("Units");
		units.AddComponent<ScaleWithCamera>();
		Transform unit = new GameObject("Unit").transform;
		unit.parent = units.transform;
		TouchMgr.SetZoomValue(0.5f, 2f); // sizes 3.6 * 750/720 * (0.5 .. 2) = 1.875 .. 7.5
		TouchMgr.SetZoomSpeed(1f);
		Frame((0, TouchPhase.Began, 400, 360), (1, TouchPhase.Began, 600, 360));
		Frame((0, TouchPhase.Moved, 350, 360), (1, TouchPhase.Moved, 650, 360));
		Frame((0, TouchPhase.Moved, 300, 360), (1, TouchPhase.Moved, 700, 360));
		Assert.Equal(2.6f, Camera.main.orthographicSize, 4); // 100 px apart: -1 * 100 * 0.01
		Assert.Equal(2.6f / 3.6f, TouchMgr._scale, 4);
		Host.Frame(); // no finger: the pinch ends
		// Children of a ScaleWithCamera object take _scale on x and y once the pinch ends.
		Assert.Equal(new Vector3(TouchMgr._scale, TouchMgr._scale, 1), unit.localScale);
		TouchMgr.AdjustCameraPosition(0, 0);
		// Asking for (0, 0) clamps to the zoomed half view, 6.4 and 3.6 times _scale.
		Assert.Equal(new Vector3(6.4f * TouchMgr._scale, 3.6f * TouchMgr._scale, -10), Cam);
		Frame((0, TouchPhase.Moved, 300, 360), (1, TouchPhase.Moved, 700, 360));
		// Spreading across the full width asks for a size below the 1.875 floor, and closing to
		// zero distance asks for one above the 7.5 ceiling; both are clamped.
		Frame((0, TouchPhase.Moved, 0, 360), (1, TouchPhase.Moved, 1280, 360));
		Assert.Equal(1.875f, Camera.main.orthographicSize, 4);
		Frame((0, TouchPhase.Moved, 640, 360), (1, TouchPhase.Moved, 640, 360));
		Assert.Equal(7.5f, Camera.main.orthographicSize, 4);
	}

	/// <summary>
	/// (130, 110) lands on the Image and the tap is swallowed, while (130, 130) misses it and
	/// reaches Lua. After SetIgnoreTouchUIObject the same tap on the button reaches Lua.
	/// LockAllTouch(0.5) turns off the canvas GraphicRaycaster and drops taps. It is still off 28
	/// frames later and back on after 32. LockAllTouch(0) ends a running lock at once.
	/// </summary>
	[Fact]
	public void UI_TouchOverRaycastUIIsKept_UnlessIgnored_LockAllTouchBlocksForAWhile()
	{
		LuaEnv env = Start();
		GameObject button = new GameObject("Button");
		button.transform.parent = GameObject.Find("Game/Canvas").transform;
		button.AddComponent<Image>();
		RectTransform rect = (RectTransform)button.transform;
		rect.position = new Vector3(100, 100, 0);
		rect.rect = new Rect(0, 0, 80, 40);
		Tap(130, 110);
		Assert.Equal("", Seen(env));
		Tap(130, 130);
		Assert.Equal("press:nil;release:nil;", Seen(env));
		TouchMgr.SetIgnoreTouchUIObject(button);
		Tap(130, 110);
		Assert.Equal("press:nil;release:nil;", Seen(env));
		GraphicRaycaster raycaster = GameObject.Find("Game/Canvas").GetComponent<GraphicRaycaster>();
		TouchMgr.LockAllTouch(0.5f);
		Assert.False(raycaster.enabled);
		Tap(500, 500);
		Assert.Equal("", Seen(env));
		for (int i = 0; i < 26; i++)
		{
			Host.Frame();
		}
		Assert.False(raycaster.enabled); // 28 of 30 frames
		for (int i = 0; i < 4; i++)
		{
			Host.Frame();
		}
		Assert.True(raycaster.enabled);
		Tap(500, 500);
		Assert.Equal("press:nil;release:nil;", Seen(env));
		TouchMgr.LockAllTouch(0.5f);
		TouchMgr.LockAllTouch(0); // ended early
		Assert.True(raycaster.enabled);
	}

	/// <summary>
	/// With the limit set, a press on Tree, on layer 0, reports nothing at all, while a press on
	/// House, on layer 8 named Building, reports press and release with House as the hit. The
	/// 200-pixel move in between is neither reported nor panned. An empty name lifts the limit.
	/// </summary>
	[Fact]
	public void LimitTouchLayer_PressCountsOnlyOnThatLayer_MovesIgnored_EmptyNameTurnsOff()
	{
		LuaEnv env = Start();
		Host.SetLayer(8, "Building");
		TouchMgr.AdjustCameraPosition(10, 7); // pixel (100, 100) is world (4.6, 4.4)
		Box("House", new Vector3(4.6f, 4.4f, 0), 8);
		// Pixel (300, 100) is world (6.6, 4.4), the Tree's centre.
		Box("Tree", new Vector3(6.6f, 4.4f, 0));
		env.DoString("CS.TouchMgr.LimitTouchLayer('Building')", "limit", null);
		Tap(300, 100);
		Assert.Equal("", Seen(env));
		Frame((0, TouchPhase.Began, 100, 100));
		Frame((0, TouchPhase.Moved, 300, 300));
		Frame((0, TouchPhase.Ended, 100, 100));
		Assert.Equal("press:House;release:House;", Seen(env));
		Assert.Equal(new Vector3(10, 7, -10), Cam);
		env.DoString("CS.TouchMgr.LimitTouchLayer('')", "limit", null);
		Tap(300, 100);
		Assert.Equal("press:Tree;release:Tree;", Seen(env));
	}

	/// <summary>
	/// GetCameraPosition and GetCurScreenCenterPostionInWorld both give (10, 7), and x and y reach
	/// Lua as 10.0 and 7.0. A 0.5 s animated move is halfway, at (11, 7.5), after 15 frames and at
	/// the target after 31, so progress is linear in frames.
	/// </summary>
	[Fact]
	public void AdjustCameraPosition_AtOnceOrAnimated_PositionQueries()
	{
		LuaEnv env = Start();
		env.DoString("CS.TouchMgr.AdjustCameraPosition(10, 7) local p = CS.TouchMgr.GetCameraPosition() cam = p.x .. ',' .. p.y", "a", null);
		Assert.Equal("10.0,7.0", env.Global.Get<string>("cam"));
		Assert.Equal(new Vector3(10, 7, -10), TouchMgr.GetCurScreenCenterPostionInWorld());
		env.DoString("CS.TouchMgr.AdjustCameraPosition(12, 8, true, 0.5)", "a", null);
		for (int i = 0; i < 15; i++)
		{
			Host.Frame();
		}
		Assert.Equal(new Vector3(11, 7.5f, -10), Cam);
		for (int i = 0; i < 16; i++)
		{
			Host.Frame();
		}
		Assert.Equal(new Vector3(12, 8, -10), TouchMgr.GetCameraPosition());
		Assert.Equal(new Vector3(12, 8, -10), Cam);
		// Before any press in this test, the pressed position's z reads -100; after a press it is
		// the screen pixel with z 0.
		Assert.Equal(-100, TouchMgr.GetPressedPosition().z);
		env.DoString("OnTouchPress = function() local p = CS.TouchMgr.GetPressedPosition() pressed = string.format('%g,%g,%g', p.x, p.y, p.z) end", "p", null);
		// Called after OnTouchPress is replaced, so that the press below reaches the new function.
		GameEngine.RegistAllEvent();
		Frame((0, TouchPhase.Began, 640, 360));
		Assert.Equal("640,360,0", env.Global.Get<string>("pressed"));
	}

	[Fact]
	public void Perspective_TapDragAndPinchMoveCameraAlongZ()
	{
		LuaEnv env = Start();
		Perspective();
		// The distance at which a 60 degree view spans 3.6 units above the centre is 360 / tan 30°
		// / 100 = 6.235; less 0.3 and negated, that gives -5.935.
		float z0 = -(360 / Mathf.Tan(30 * Mathf.Deg2Rad) * 0.01f - 0.3f);
		Assert.Equal(z0, Cam.z, 4);
		env.DoString("local T = CS.TouchMgr_perspective T.SetMapSize(0, 0, 2000, 1500) T.SetZoomValue(0.5, 2) T.SetZoomSpeed(1)", "p", null);
		TouchMgr_perspective.AdjustCameraPosition(10, 7);
		Host.Frame();
		Box("House", Camera.main.ScreenToWorldPoint(new Vector3(300, 200, -z0)));
		Tap(300, 200);
		Assert.Equal("press:House;release:House;", Seen(env));
		// The tap's world point is on the z = 0 plane, where House was placed.
		Assert.EndsWith(",0.00", env.Global.Get<string>("at"));
		Frame((0, TouchPhase.Began, 600, 300));
		Frame((0, TouchPhase.Moved, 500, 300));
		// A 100-pixel drag pans one unit, as in the orthographic case, and z is unchanged.
		Assert.Equal(new Vector3(11, 7, z0), TouchMgr_perspective.GetCameraPosition());
		Frame((0, TouchPhase.Ended, 500, 300));
		Frame((0, TouchPhase.Began, 400, 360), (1, TouchPhase.Began, 600, 360));
		Frame((0, TouchPhase.Moved, 390, 360), (1, TouchPhase.Moved, 610, 360));
		Frame((0, TouchPhase.Moved, 380, 360), (1, TouchPhase.Moved, 620, 360));
		// Widening the fingers by 20 pixels per frame brings the camera one unit nearer, and
		// _scale is the ratio of the start distance to the new one.
		Assert.Equal(z0 + 1, Cam.z, 4);
		Assert.Equal(z0 / (z0 + 1), TouchMgr_perspective._scale, 4);
		for (int i = 0; i < 5; i++)
		{
			Frame((0, TouchPhase.Moved, 370 - i, 360), (1, TouchPhase.Moved, 630 + i, 360));
		}
		// Further widening stops at half the starting distance, the 2x zoom limit.
		Assert.Equal(z0 / 2, Cam.z, 4);
		// The finger left after a pinch does not pan from where it pressed.
		Host.Frame();
		Frame((0, TouchPhase.Began, 600, 300));
		Frame((0, TouchPhase.Stationary, 600, 300), (1, TouchPhase.Began, 700, 300));
		Frame((0, TouchPhase.Moved, 590, 300), (1, TouchPhase.Moved, 710, 300));
		Vector3 pinched = Cam;
		// The first finger alone moving 190 pixels must leave the camera where the pinch put it.
		Frame((0, TouchPhase.Moved, 400, 300));
		Assert.Equal(pinched, Cam);
	}

	// Fault: the perspective press did not clear the drag samples, so an earlier drag steered the next fling.
	[Fact]
	public void Perspective_FlingFollowsTheLastDragOnly()
	{
		// After a rightward fling has settled over 60 frames, a 10-pixel leftward drag and release
		// must keep the camera moving toward larger x, against the direction of the earlier fling.
		LuaEnv env = Start();
		Perspective();
		env.DoString("CS.TouchMgr_perspective.SetMapSize(0, 0, 2000, 1500)", "p", null);
		TouchMgr_perspective.AdjustCameraPosition(10, 7);
		Frame((0, TouchPhase.Began, 600, 300));
		for (int i = 1; i <= 4; i++)
		{
			Frame((0, TouchPhase.Moved, 600 + 30 * i, 300));
		}
		Frame((0, TouchPhase.Ended, 720, 300));
		for (int i = 0; i < 60; i++)
		{
			Host.Frame();
		}
		Frame((0, TouchPhase.Began, 600, 300));
		Frame((0, TouchPhase.Moved, 590, 300));
		float x = Cam.x;
		Frame((0, TouchPhase.Ended, 590, 300));
		Host.Frame();
		Assert.True(Cam.x > x, Cam.x + " after release at " + x);
	}
}
