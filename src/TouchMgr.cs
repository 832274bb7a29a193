/*
 * Turns touch input into map controls for a map view. With one finger, a press, drag, hold or
 * release goes to GameEngine with the world point and the collider under the finger. Drags pan the
 * camera with fling inertia, and two-finger pinches zoom. TouchMgr zooms an orthographic camera by
 * changing its size; TouchMgr_perspective moves a perspective camera along z. Each class keeps its
 * state in static fields, shared by its Update loop and by the Lua-callable setters for map
 * bounds, zoom limits, layer limit and camera position. Every camera move is clamped to the bounds
 * that CalcScale derives. UDIDMgr returns a device identifier.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.EventSystems;
using XLua;
using UnityEngine.UI;
[LuaCallCSharp(GenFlag.No)]
public class TouchMgr : MonoBehaviour {
	
	/// <summary>
	/// Public flag read on each drag: when true, the drag goes to GameEngine.HandleTouchMove
	/// without panning the camera or recording fling samples.
	/// </summary>
	public static bool isHoldObject =false;
	/// <summary>
	/// Conversion factor of 100 screen pixels per world unit. It sizes the default camera and
	/// converts map sizes and pinch distances.
	/// </summary>
	private static float _piexl2Meter =0.01f;
	/// <summary>
	/// Orthographic size limits set by SetZoomValue. Both start at 0, and Zoom clamps to them, so
	/// SetZoomValue has to run before any pinch.
	/// </summary>
	private static float _sizeMin;
	private static float _sizeMax;
	/// <summary>
	/// Orthographic size at which one world unit shows 100 pixels; _scale is measured against it.
	/// </summary>
	private static float _cameraDefaultSize;
	/// <summary>
	/// UI objects that let touches through to the map. InitAll replaces the list, so objects
	/// registered before it runs are dropped.
	/// </summary>
	private static List<GameObject> _ignoreTouchUIObjects = new List<GameObject>();
	private static Vector3 _lastPostion;
	private static Vector3 _screenCenterPosition;
	private static Vector3 _touchPosition;
	
	/// <summary>
	/// Fling velocity in screen pixels per frame, set on release and decayed by UpdateAutoMoving.
	/// </summary>
	private static Vector2 _autoMoveSpeed;
	
	private static float _startX =0;
	private static float _startY=0;
	private static float _mapW=10;
	private static float _mapH=10;
	/// <summary>
	/// Allowed range for the camera centre, recomputed by CalcScale so that the view edges stay
	/// inside the map.
	/// </summary>
	private static float _maxX=0;
	private static float _maxY=0;
	private static float _minX=0;
	private static float _minY=0;
	private static float _cameraScaleSpeed = 0.5f;
	/// <summary>
	/// Pixels-to-world factor for pans. It equals _piexl2Meter, so at _scale 1 the map follows the
	/// finger one to one.
	/// </summary>
	private static float _moveSacle = 0.01f;
	/// <summary>
	/// Current orthographic size divided by _cameraDefaultSize. A value of 2 shows twice the area,
	/// so pan steps and view bounds are multiplied by it.
	/// </summary>
	public static float _scale = 1;
	
	/// <summary>
	/// Camera position kept here and pushed to the transform by AdjustCameraPosition.
	/// </summary>
	private static Vector3 _mainCameraPosition;
	
	/// <summary>
	/// Screen pixels dragged since the press, summed as straight-line lengths. A total of 5 or less
	/// on release counts as a tap.
	/// </summary>
	private static float _moveDistance = 0;
	/// <summary>
	/// Recent drag samples as (dx, dy, seconds since the previous sample), read by CalcTouchMove.
	/// </summary>
	private static List<Vector3> _touchs = new List<Vector3>();
	private static float _lastRecordTime = 0;
	private static bool _isMouseMoved = false;
	private static bool _isMousePressed = false;
	
	/// <summary>
	/// _destPosition, _moveSpeed and _moveTime drive the animated move. While _moveTime is above 0,
	/// Update ignores all input.
	/// </summary>
	private static Vector2 _destPosition;
	private static Vector2 _moveSpeed;
	private static float _moveTime = 0;
	
	/// <summary>
	/// Pinch state: lastDistance is the finger distance on the previous moved frame, and isZoom is
	/// 1 while a pinch runs.
	/// </summary>
	private static float lastDistance=0.0f;
	private static float curDistance=0.0f;
	private static int isZoom=0;
	/// <summary>
	/// Set by a pinch. It blocks single-finger map handling until a new touch begins, so the finger
	/// left after a pinch neither pans nor taps.
	/// </summary>
	private static bool haveZoomThisTouch = false;
	private static bool _isLimiteTouchLayer = false;
	private static int ScreenViewW = 1334;
	private static int ScreenViewH = 750;
	/// <summary>
	/// Seconds left on a LockAllTouch lock; map touches are blocked while it is above 0.
	/// </summary>
	private static float lockTouchLeaveTime=0;
	
	/// <summary>
	/// Pan and fling decay are applied per frame, so a fixed frame rate keeps their speed and
	/// duration steady.
	/// </summary>
	void Awake(){
		Application.targetFrameRate=30;
	}
	void Start () {
		InitAll ();
	}
	
	/// <summary>
	/// Resets touch, pan and zoom state and places the camera at (0,0,-10) with the default size.
	/// Zoom limits, the layer mask and the lock countdown keep their values. Example: Screen.height
	/// 750 gives a default size of 3.75, a view 7.5 units tall.
	/// </summary>
	public static void InitAll(){
		isHoldObject =false;
		_ignoreTouchUIObjects = new List<GameObject>();
		_startX =0;_startY=0;
		_mapW=10;_mapH=10;
		_maxX=0;_maxY=0;
		_minX=0;_minY=0;
		_cameraScaleSpeed = 0.5f;
		_scale = 1;
		_moveDistance = 0;
		_touchs = new List<Vector3>();
		_isMouseMoved = false;
		_isMousePressed = false;
		_moveTime = 0;
		lastDistance=0.0f;
		curDistance=0.0f;
		isZoom=0;
		haveZoomThisTouch= false;
		_isLimiteTouchLayer = false;
		
		_cameraDefaultSize = Screen.height * _piexl2Meter / 2;
		Camera.main.orthographicSize = _cameraDefaultSize;
		Camera.main.transform.position = new Vector3(0, 0, -10);
		_mainCameraPosition = Camera.main.transform.position;
		_touchPosition = Vector3.zero;
		// Clamps the camera into the default 10 by 10 map, so it can move off (0,0) right away.
		CalcScale ();
	}
	
	
	/// <summary>
	/// Each frame does one of two things. It either steps an animated move and skips input
	/// entirely, or it ticks the lock and sends the single-finger phase to the map. A touch reaches
	/// the map only when it is not on UI, not after a pinch and not during a lock. Pinch zoom and
	/// fling follow.
	/// </summary>
	void Update () {
		if(_moveTime > 0) {
			UpdateCameraMove();
		}else{
			int t = getTouchType();
			if(lockTouchLeaveTime>0){
				lockTouchLeaveTime-=Time.deltaTime;
				if(lockTouchLeaveTime<=0){
					// When the countdown ends, UI raycasts are turned back on. If the canvas is
					// missing, the lock is extended by 0.1 s and the lookup is retried.
					GameObject canvasObj = GameObject.Find("Game/Canvas");
					if(canvasObj!=null){
						canvasObj.GetComponent<GraphicRaycaster>().enabled=true;
					}else{
						lockTouchLeaveTime=0.1f;
					}
				}
			}
			// A new press clears the pinch block before the check below, so that press is handled.
			if(t ==1){
				haveZoomThisTouch = false;
			}
			if(t > 0 && !isTouchOnUI() && !haveZoomThisTouch && lockTouchLeaveTime<=0){
				dealTouchOnMap(t);
			}
			if(!_isLimiteTouchLayer) {
				dealMapZoom();
			}
			
			UpdateAutoMoving();
		}
		
	}
	
	/// <summary>
	/// Disables UI raycasts for f seconds, and Update blocks map touches for the same time. A value
	/// of 0 or less clears the countdown; if a lock was counting down, the raycaster is enabled again.
	/// </summary>
	public static void LockAllTouch(float f){
		// Captured before the countdown is overwritten, because it depends on whether a lock was
		// running.
		bool endsLock = f<=0 && lockTouchLeaveTime>0;
		lockTouchLeaveTime =f;
		if(f>0 || endsLock){
			GameObject canvasObj = GameObject.Find("Game/Canvas");
			if(canvasObj!=null){
				canvasObj.GetComponent<GraphicRaycaster>().enabled=endsLock;
			}
		}
	}
	
	/// <summary>
	/// Maps the phase of a single finger to 1 began, 2 moved, 3 ended. No finger, two or more
	/// fingers, Stationary and Canceled all give 0, so a finger held perfectly still produces no
	/// event.
	/// </summary>
	private int getTouchType(){
		int count =Input.touchCount;
		if(count == 1){
			Touch t = Input.GetTouch(0);
			if(t.phase == TouchPhase.Began){
				return 1;
			}else if(t.phase == TouchPhase.Moved){
				return 2;
			}else if(t.phase == TouchPhase.Ended){
				return 3;	
			}
		}
		return 0;
	}
	
	/// <summary>
	/// Called only when exactly one finger is down, so GetTouch(0) exists. Under a layer limit, UI
	/// under the finger is ignored and the map gets the touch.
	/// </summary>
	private bool isTouchOnUI(){
		bool isOnUI = false;
		
		Touch t = Input.GetTouch(0);
		isOnUI = EventSystem.current.IsPointerOverGameObject (t.fingerId);
		
		// Touches on registered ignore objects (the topmost UI object under the finger) are not
		// treated as UI, so the map still gets them.
		PointerEventData pointer = new PointerEventData(EventSystem.current);
		pointer.position = t.position;
		List<RaycastResult> hits = new List<RaycastResult>();
		EventSystem.current.RaycastAll(pointer, hits);
		// Only the topmost raycast result is checked against the list; an ignore object lying
		// under another UI element does not count.
		GameObject obj = hits.Count > 0 ? hits[0].gameObject : null;
		foreach (GameObject ignoreTouchObj in _ignoreTouchUIObjects) {
			if(ignoreTouchObj == obj){
				isOnUI = false;
				break; 
			}
		}
		if(isOnUI && _isLimiteTouchLayer) {
			return false;
		}
		return isOnUI;
	}
	
	/// <summary>
	/// Duplicates are allowed, and nothing removes entries except InitAll.
	/// </summary>
	public static void SetIgnoreTouchUIObject(GameObject go){
		_ignoreTouchUIObjects.Add (go);
	}
	
	/// <summary>
	/// Reads Input.mousePosition rather than the touch. Its z, 0 here, places the point on the
	/// camera's own plane.
	/// </summary>
	private Vector3 GetTouchPositionWorld()
	{
		_touchPosition.x = Input.mousePosition.x;
		_touchPosition.y = Input.mousePosition.y;
		
		return Camera.main.ScreenToWorldPoint(_touchPosition);
	}
	
	private Vector3 GetMousePositionScreen()
	{
		return Input.GetTouch(0).position;
	}
	
	/// <summary>
	/// A non-empty name limits presses to objects on that layer and turns off panning and pinch
	/// zoom. Null or empty lifts the limit. For an unknown name NameToLayer returns -1, and 1
	/// &lt;&lt; -1 in C# selects layer 31.
	/// </summary>
	[LuaCallCSharp(GenFlag.No)]
	public static void LimitTouchLayer(string layerName) {
		_isLimiteTouchLayer = !string.IsNullOrEmpty(layerName);
		if(_isLimiteTouchLayer) {
			_limitedTouchLayerMask = (1 << LayerMask.NameToLayer(layerName));
		}
	}
	
	private void dealTouchOnMap(int touchType)
	{
		Vector3 screenPosition = GetMousePositionScreen(); //Screen position out of [0-Screen.width],[0-Screen.height]
		
		if(touchType == 1){//TouchBegin
			_isMousePressed = true;
			_lastRecordTime = Time.fixedTime;
			_moveDistance = 0;
			
			// Starts from Input.mousePosition; later moves compare against the touch position.
			_lastPostion = Input.mousePosition;
			_isMouseMoved = false;
			_touchs.Clear();
			_autoMoveSpeed = Vector2.zero;
			
			Vector3 worldPosition = GetTouchPositionWorld(); //World position out of map coordonate
			
			Ray ray = Camera.main.ScreenPointToRay(screenPosition);
			RaycastHit hit;			
			if(_isLimiteTouchLayer) { //the limit layer has one object at least
				if(Physics.Raycast(ray, out hit, Mathf.Infinity,_limitedTouchLayerMask)) {
					GameEngine.HandleTouchPress(worldPosition.x, worldPosition.y, worldPosition.z, hit.transform.gameObject);
				}else {
					// With no hit on the limited layer there is no press, so later moves and the
					// release are ignored.
					_isMousePressed = false;
				}
			}else if (Physics.Raycast(ray.origin, ray.direction, out hit, 1000)) {
				GameEngine.HandleTouchPress(worldPosition.x, worldPosition.y, worldPosition.z, hit.transform.gameObject);
			}else {
				GameEngine.HandleTouchPress(worldPosition.x, worldPosition.y, worldPosition.z, null);
			}
		}else if(touchType == 2)//TouchMove
		{
			// Panning needs a press on this touch and no layer limit.
			if(!_isMousePressed || _isLimiteTouchLayer) return;
			
			Vector3 worldPosition = GetTouchPositionWorld(); //World position out of map coordonate
			float dx = screenPosition.x - _lastPostion.x;
			float dy = screenPosition.y - _lastPostion.y;
			
			_lastPostion = screenPosition;
			
			// The hold event fires only on a Moved frame with exactly zero delta before any real
			// movement. After that, zero deltas fall through to the pan.
			if(dx == 0 && dy == 0 && !_isMouseMoved){ //Hold, dx and dy are both basically 0
				GameEngine.HandleTouchHold(worldPosition.x, worldPosition.y, worldPosition.z, null);
				return;
			}
			
			_isMouseMoved = true;
			if(isHoldObject){
				GameEngine.HandleTouchMove(worldPosition.x, worldPosition.y, worldPosition.z, null);
			} else {				
				// Example: at _scale 2, a 10-pixel drag to the right moves the camera 0.2 units
				// left, so the map stays under the finger.
				_moveDistance += Mathf.Sqrt(dx*dx + dy*dy);
				_mainCameraPosition -= new Vector3(dx,dy,0) * _moveSacle * _scale;
				AdjustCameraPosition(ref _mainCameraPosition);				
				GameEngine.HandleTouchMove(worldPosition.x, worldPosition.y, worldPosition.z, null);
				RecodeTouch(dx,dy);
			}
		}else if(touchType == 3)//TouchUp
		{	
			if(!_isMousePressed) return;
			
			_isMousePressed = false;
			// A tap sends a release event with the object under the finger. This raycast uses no
			// layer mask, even under a layer limit.
			if(_moveDistance <= 5){
                Vector3 worldPosition = GetTouchPositionWorld(); //World position out of map coordonate
                Ray ray = Camera.main.ScreenPointToRay(screenPosition);

                RaycastHit hit;
                if (Physics.Raycast(ray.origin, ray.direction, out hit, 1000))
                {
                    GameEngine.HandleTouchRelease(worldPosition.x, worldPosition.y, worldPosition.z, hit.transform.gameObject);
                }else {
					GameEngine.HandleTouchRelease(worldPosition.x, worldPosition.y, worldPosition.z, null);
				}
			}else{
				// The last segment's delta is recorded before the fling speed is computed.
				float dx = screenPosition.x - _lastPostion.x;
				float dy = screenPosition.y - _lastPostion.y;
				RecodeTouch(dx,dy);
				_autoMoveSpeed = CalcTouchMove();
			}
		}
	}
	
	/// <summary>
	/// Runs on any frame where either of the first two fingers moves; f is how much the finger
	/// distance shrank since the previous such frame. Example: spreading by 20 pixels at speed 0.5
	/// gives Zoom(0.5 * -20 * 0.01) = -0.1, a smaller size, which zooms in.
	/// </summary>
	private void dealMapZoom() {
		int TouchNum = Input.touchCount;
		if (TouchNum > 1) {
			if (Input.GetTouch(0).phase == TouchPhase.Moved || Input.GetTouch(1).phase == TouchPhase.Moved) {
				Touch t0 = Input.GetTouch(0);
				Touch t1 = Input.GetTouch(1);

				curDistance = Vector2.Distance (t0.position, t1.position);
				if (isZoom == 0) { //begin
					lastDistance = curDistance;
					isZoom = 1;
				}

				float f = lastDistance - curDistance;
				lastDistance = curDistance;
		 
                Zoom(_cameraScaleSpeed * f * _piexl2Meter);
                haveZoomThisTouch = true;
			}
		}
        // Once fewer than two fingers remain, the next pinch starts from its own distance.
        if (TouchNum <= 1)//no touch , end
        {
            isZoom = 0;
        }
	}
	
	/// <summary>
	/// The speed is divided by 1.15 each frame and moves the camera like a drag. It stops once both
	/// components are 3 or less. Example: 30 pixels per frame stops after 17 frames.
	/// </summary>
	private static void UpdateAutoMoving(){
		if(_autoMoveSpeed != Vector2.zero){
			_autoMoveSpeed /=1.15f;
			_mainCameraPosition -= new Vector3(_autoMoveSpeed.x,_autoMoveSpeed.y,0) * _moveSacle * _scale;
			AdjustCameraPosition(ref _mainCameraPosition);
			
			if(Mathf.Abs(_autoMoveSpeed.x) <= 3 && Mathf.Abs(_autoMoveSpeed.y) <= 3){
				_autoMoveSpeed = Vector2.zero;
			}
		}
	}
	
	/// <summary>
	/// Clamps the size into the SetZoomValue range, then recomputes _scale and bounds, which can
	/// also push the camera back inside the map.
	/// </summary>
	private static void Zoom(float zMove) {
		float v = Camera.main.orthographicSize + zMove;
		Camera.main.orthographicSize = Mathf.Clamp(v, _sizeMin, _sizeMax);
		CalcScale();
	}
	
	/// <summary>
	/// Keeps at most six samples: when there are more than five, the oldest is dropped before the
	/// new one is added.
	/// </summary>
	private static void RecodeTouch(float x,float y){
		float dt = Time.fixedTime - _lastRecordTime;
		_lastRecordTime = Time.fixedTime;
		
		if(_touchs.Count > 5){
			_touchs.RemoveAt(0);
		}
		_touchs.Add(new Vector3(x,y,dt));
	}
	
	/// <summary>
	/// Averages the samples into a per-frame fling speed, keeping their signs. There is no fling if
	/// the total time is 0 or above 0.5 s. The time is floored at 0.05 s and multiplied by 40.
	/// Example: 120 pixels over 0.1 s gives 120 / 4 = 30 pixels per frame.
	/// </summary>
	private static Vector2 CalcTouchMove(){
		float x = 0;
		float y = 0;
		float t = 0;
		foreach(Vector3 touch in _touchs){
			x += touch.x;
			y += touch.y;
			t += touch.z;
		}
		
		if(t == 0 || t > (0.5f)) return Vector2.zero;
		
		t = 40 * Mathf.Max(0.05f,t);
		return new Vector2(x/t,y/t);
	}
	
	/// <summary>
	/// Derives _scale and the centre range from the current size, then re-clamps the camera; the
	/// far edges are _mapW and _mapH themselves. Example: a 1334 by 750 screen, size 7.5 and a 4000
	/// by 2000 pixel map give _scale 2, half view 13.34 by 7.5, x from 13.34 to 26.66 and y from
	/// 7.5 to 12.5.
	/// </summary>
	private static void CalcScale(){
		float size = Camera.main.orthographicSize;
		_scale = size / _cameraDefaultSize;
		
		float halfWidth = Screen.width/2 * _piexl2Meter * _scale;
		float halfHeight = Screen.height/2 * _piexl2Meter * _scale;
		_minX = _startX +  halfWidth;
		_maxX = _mapW - halfWidth;
		_minY = _startY + halfHeight;
		_maxY = _mapH - halfHeight;
		
		AdjustCameraPosition(ref _mainCameraPosition);
	}
	
	/// <summary>
	/// Every position change ends here. It clamps x and y and writes the whole vector, z unchanged,
	/// to the camera.
	/// </summary>
	private static void AdjustCameraPosition(ref Vector3 position){
		position.x=Mathf.Clamp(position.x,_minX,_maxX);
		position.y=Mathf.Clamp(position.y,_minY,_maxY);
		Camera.main.transform.position = position;
	}
	
	/// <summary>
	/// Without animate, the camera jumps to (x, y) and is clamped at once. With animate, a constant
	/// velocity reaches (x, y) after time seconds, clamped at each step. time has to be above 0 for
	/// the move to run. Example: 0 to 10 in 0.2 s is 50 units per second, about 1.67 per frame at
	/// 30 fps.
	/// </summary>
	[LuaCallCSharp(GenFlag.No)]
	public static void AdjustCameraPosition(float x,float y,bool animate=false, float time=0.2f){
		if(animate){
			_moveTime = time;
			float dx = x - _mainCameraPosition.x;
			float dy = y - _mainCameraPosition.y;
			_moveSpeed = new Vector2(dx/_moveTime,dy/_moveTime);
			_destPosition = new Vector2(x,y);
		}else{
			_mainCameraPosition.x =x;
			_mainCameraPosition.y = y;
			AdjustCameraPosition(ref _mainCameraPosition);
		}
	}
	
	[LuaCallCSharp(GenFlag.No)]
	public static Vector3 GetCameraPosition(){
		return _mainCameraPosition;
	}
	
	/// <summary>
	/// Steps by velocity times frame time and snaps to the target on the frame the time runs out.
	/// </summary>
	private static void UpdateCameraMove(){
		float dt = Time.deltaTime;
		_moveTime -= dt;
		if(_moveTime <= 0){
			_mainCameraPosition.x = _destPosition.x;
			_mainCameraPosition.y=_destPosition.y;
		}else{
			_mainCameraPosition.x +=_moveSpeed.x * dt;
			_mainCameraPosition.y +=_moveSpeed.y * dt;
		}
		AdjustCameraPosition(ref _mainCameraPosition);
	}
	
	/// <summary>
	/// startX and startY are world units; w and h are pixels, converted at 100 per unit. Bounds and
	/// the camera update at once.
	/// </summary>
	[LuaCallCSharp(GenFlag.No)]
	public static void SetMapSize(float startX, float startY,float w,float h){
		_startX = startX; 
		_startY = startY;
		_mapW = w * _piexl2Meter;
		_mapH = h * _piexl2Meter;
		CalcScale ();
	}
	
	/// <summary>
	/// min and max are multiples of a base size. With the screen height unchanged since InitAll,
	/// _cameraDefaultSize * 750 / Screen.height is always 3.75, so min 0.5 and max 2 allow sizes
	/// 1.875 to 7.5 on any screen. Their order does not matter, and Zoom(0) re-clamps the current
	/// size.
	/// </summary>
	[LuaCallCSharp(GenFlag.No)]
	public static void SetZoomValue(float min,float max){
		float rate =ScreenViewH*1.0f/ Screen.height;
		float size0 = _cameraDefaultSize * min*rate;
		float size1 = _cameraDefaultSize * max*rate;
		
		_sizeMax = Mathf.Max(size0,size1);
		_sizeMin = Mathf.Min(size0,size1);
		
		Zoom (0);
	}
	
	[LuaCallCSharp(GenFlag.No)]
	public static void SetZoomSpeed(float speed){
		_cameraScaleSpeed = speed;
	}
	
	[LuaCallCSharp(GenFlag.No)]
	public static Vector3 GetCurScreenCenterPostionInWorld() {
		return Camera.main.ScreenToWorldPoint(new Vector3(Screen.width/2,Screen.height/2,0)); 
	}
	
	[LuaCallCSharp(GenFlag.No)]
	public static Vector3 GetPressedPosition() {
		if(Input.touchCount >= 1){
			Touch t = Input.GetTouch(0);
			if(t.phase == TouchPhase.Began || t.phase == TouchPhase.Stationary || t.phase == TouchPhase.Moved){
				return Input.GetTouch(0).position;
			}
		}
		return new Vector3(0, 0, -100);
	}
	
	/// <summary>
	/// Set by LimitTouchLayer and used only while a limit is on.
	/// </summary>
	private static int _limitedTouchLayerMask = 0;
}


/// <summary>
/// (build for 3D)透视摄影机抓屏事件
/// </summary>
public class TouchMgr_perspective : MonoBehaviour {
	public static bool isHoldObject =false;
	private static float _piexl2Meter =0.01f;
	/// <summary>
	/// Camera z limits from SetZoomValue. z is negative, so _zMax is the closest allowed position.
	/// Both start at 0, so SetZoomValue has to run before a pinch.
	/// </summary>
	private static float _zMin;
	private static float _zMax;
	/// <summary>
	/// The z at which the view shows Screen.height pixels at 100 per unit, worked out in Awake.
	/// </summary>
	private static float _cameraDefaultZ;
	
	private static Vector3 _lastPostion;
	private static Vector3 _screenCenterPosition;
	private static Vector3 _touchPosition;
	
	private static Vector2 _autoMoveSpeed;
	
	private static float _startX =0;
	private static float _startY=0;
	private static float _mapW=10;
	private static float _mapH=10;
	private static float _maxX=0;
	private static float _maxY=0;
	private static float _minX=0;
	private static float _minY=0;
	private static float _cameraZSpeed = 0.5f;
	private static float _moveSacle = 0.01f;
	/// <summary>
	/// _cameraDefaultZ divided by the current z. It is above 1 when the camera is closer, so pan
	/// steps are divided by it, unlike TouchMgr.
	/// </summary>
	public static float _scale = 1;
	
	private static Vector3 _mainCameraPosition;
	
	private static float _moveDistance = 0;
	private static List<Vector3> _touchs = new List<Vector3>();
	private static float _lastRecordTime = 0;
	private static bool _isMouseMoved = false;
	private static bool _isMousePressed = false;
	
	private static Vector2 _destPosition;
	private static Vector2 _moveSpeed;
	private static float _moveTime = 0;
	
	/// <summary>
	/// Instance fields, unlike the rest. lastDistance is set once at the start of a pinch and then
	/// kept.
	/// </summary>
	float lastDistance=0.0f;
	float curDistance=0.0f;
	int isZoom=0;
	
	private static bool _isLimiteTouchLayer = false;
	private static int _limitedTouchLayerMask = 0;
	
	/// <summary>
	/// Example: height 750, field of view 60 and near 0.3 give 375 / tan 30° = 649.5; times 0.01
	/// that is 6.495, minus 0.3 gives z -6.195. The stored depths equal the camera's distance to z
	/// = 0, so ScreenToWorldPoint lands on that plane while the camera faces along +z.
	/// </summary>
	void Awake () {
		
		float screenWidth = Screen.width;
		float screenHeight = Screen.height;
		float hfov = Camera.main.fieldOfView;
		float nearClip = Camera.main.nearClipPlane;
		_cameraDefaultZ = screenHeight/2/Mathf.Tan(hfov/2 * Mathf.Deg2Rad)*_piexl2Meter - nearClip;
		_cameraDefaultZ = -_cameraDefaultZ;

		Camera.main.transform.position = new Vector3(0, 0, _cameraDefaultZ);
		_mainCameraPosition = Camera.main.transform.position;
		_screenCenterPosition = new Vector3(Screen.width/2, Screen.height/2, Mathf.Abs(_mainCameraPosition.z));
		_touchPosition = new Vector3(0, 0, Mathf.Abs(_mainCameraPosition.z));
	}
	
	
	void Start () {
		CalcScale ();
	}
	
	
	/// <summary>
	/// Same flow as TouchMgr, but without the touch lock or the pinch block; dealMapZoom clears the
	/// press instead.
	/// </summary>
	void Update () {
		if(_moveTime > 0) {
			UpdateCameraMove();
		}else{
			int t = getTouchType();
			if(t > 0 && !isTouchOnUI()){
				dealTouchOnMap(t);
			}
			
			if(!_isLimiteTouchLayer) {
				dealMapZoom();
			}
			
			UpdateAutoMoving();
		}
	}
	
	private int getTouchType(){
		int count =Input.touchCount;
		if(count == 1){
			Touch t = Input.GetTouch(0);
			if(t.phase == TouchPhase.Began){
				return 1;
			}else if(t.phase == TouchPhase.Moved){
				return 2;
			}else if(t.phase == TouchPhase.Ended){
				return 3;	
			}
		}
		return 0;
	}
	
	/// <summary>
	/// Any UI under the finger blocks the map, except while a layer limit is set; there is no
	/// ignore list here.
	/// </summary>
	private bool isTouchOnUI(){
		bool isOnUI = false;

		Touch t = Input.GetTouch(0);
		isOnUI = EventSystem.current.IsPointerOverGameObject (t.fingerId);
		if(isOnUI && _isLimiteTouchLayer) {
			return false;
		}
		return isOnUI;
	}
	
	/// <summary>
	/// The depth follows the camera's distance and is kept in step by Zoom.
	/// </summary>
	private Vector3 GetTouchPositionWorld()
	{
		_touchPosition.x = Input.mousePosition.x;
		_touchPosition.y = Input.mousePosition.y;
		
		return Camera.main.ScreenToWorldPoint(_touchPosition);
	}
	
	private Vector3 GetMousePositionScreen()
	{
		return Input.GetTouch(0).position;
	}
	
	/// <summary>
	/// Sets a limit used only by this class; TouchMgr keeps its own.
	/// </summary>
	[LuaCallCSharp(GenFlag.No)]
	public static void LimitTouchLayer(string layerName) {
		_isLimiteTouchLayer = !string.IsNullOrEmpty(layerName);
		if(_isLimiteTouchLayer) {
			_limitedTouchLayerMask = (1 << LayerMask.NameToLayer(layerName));
		}
	}
	
	private void dealTouchOnMap(int touchType)
	{
		Vector3 screenPosition = GetMousePositionScreen(); //Screen position out of [0-Screen.width],[0-Screen.height]
		
		if(touchType == 1){//TouchBegin
			_isMousePressed = true;
			_lastRecordTime = Time.time;
			_moveDistance = 0;
			
			_lastPostion = Input.mousePosition;
			_isMouseMoved = false;
			_touchs.Clear();
			_autoMoveSpeed = Vector2.zero;
			
			Vector3 worldPosition = GetTouchPositionWorld(); //World position out of map coordonate
			
			Ray ray = Camera.main.ScreenPointToRay(screenPosition);
			RaycastHit hit;			
			if(_isLimiteTouchLayer) { //the limit layer has one object at least
				if(Physics.Raycast(ray, out hit, Mathf.Infinity,_limitedTouchLayerMask)) {
					GameEngine.HandleTouchPress(worldPosition.x, worldPosition.y, worldPosition.z, hit.transform.gameObject);
				}else {
					_isMousePressed = false;
				}
			}else if (Physics.Raycast(ray.origin, ray.direction, out hit, 1000)) {
				GameEngine.HandleTouchPress(worldPosition.x, worldPosition.y, worldPosition.z, hit.transform.gameObject);
			}else {
				GameEngine.HandleTouchPress(worldPosition.x, worldPosition.y, worldPosition.z, null);
			}
		}else if(touchType == 2)//TouchMove
		{
			if(!_isMousePressed || _isLimiteTouchLayer) return;
			
			Vector3 worldPosition = GetTouchPositionWorld(); //World position out of map coordonate
			float dx = screenPosition.x - _lastPostion.x;
			float dy = screenPosition.y - _lastPostion.y;
			
			_lastPostion = screenPosition;
			
			if(dx == 0 && dy == 0 && !_isMouseMoved){ //Hold, dx and dy are both basically 0
				GameEngine.HandleTouchHold(worldPosition.x, worldPosition.y, worldPosition.z, null);
				return;
			}
			
			_isMouseMoved = true;
			if(isHoldObject){
				GameEngine.HandleTouchMove(worldPosition.x, worldPosition.y, worldPosition.z, null);
			} else {				
				// Drag length here is |dx| + |dy|, so a diagonal reaches the 5-pixel tap limit
				// sooner than in TouchMgr. Example: at _scale 2, a 10-pixel drag pans 0.05 units.
				_moveDistance += Mathf.Abs(dx) + Mathf.Abs(dy);
				_mainCameraPosition -= new Vector3(dx,dy,0) * _moveSacle / _scale;
				AdjustCameraPosition(ref _mainCameraPosition);				
				GameEngine.HandleTouchMove(worldPosition.x, worldPosition.y, worldPosition.z, null);
				RecodeTouch(dx,dy);
			}
		}else if(touchType == 3)//TouchUp
		{	
			if(!_isMousePressed) return;
			
			_isMousePressed = false;
			if(_moveDistance <= 5){
                Vector3 worldPosition = GetTouchPositionWorld(); //World position out of map coordonate
                Ray ray = Camera.main.ScreenPointToRay(screenPosition);
                RaycastHit hit;
                if (Physics.Raycast(ray.origin, ray.direction, out hit, 1000))
                {
                    GameEngine.HandleTouchRelease(worldPosition.x, worldPosition.y, worldPosition.z, hit.transform.gameObject);
                }else {
					GameEngine.HandleTouchRelease(worldPosition.x, worldPosition.y, worldPosition.z, null);
				}
			}else{
				// Unlike TouchMgr, the release frame's delta is not recorded before the fling
				// speed is computed.
				_autoMoveSpeed = CalcTouchMove();
			}
		}
	}
	
	/// <summary>
	/// Each frame with a moving finger steps z by _cameraZSpeed. The sign of the distance change
	/// since the pinch started sets the direction; its size is ignored. Spreading the fingers
	/// raises z toward 0, bringing the camera closer. isZoom resets only when no finger is left.
	/// </summary>
	private void dealMapZoom() {
		int TouchNum = Input.touchCount;
		if (TouchNum > 1) {
			if (Input.GetTouch(0).phase == TouchPhase.Moved || Input.GetTouch(1).phase == TouchPhase.Moved) {
				Touch t0 = Input.GetTouch(0);
				Touch t1 = Input.GetTouch(1);

				curDistance = Vector2.Distance (t0.position, t1.position);
				if (isZoom == 0) { //begin
					lastDistance = curDistance;
					isZoom = 1;
				}

				float f = curDistance- lastDistance;
				if (f < 0) { //small/zoom out
					Zoom (-_cameraZSpeed);
				} 
				if (f > 0) { //big/zoom in
					Zoom (_cameraZSpeed);
				}
				// A pinch ends the press, so the finger left after it cannot pan from a stale position.
				_isMousePressed = false;
			}
		}
		if (TouchNum == 0) { //no touch , end
			isZoom = 0;
		}
	}
	
	/// <summary>
	/// Same fling as TouchMgr, decayed by 1.2 per frame: 30 pixels per frame stops after 13 frames.
	/// </summary>
	private static void UpdateAutoMoving(){
		if(_autoMoveSpeed != Vector2.zero){
			_autoMoveSpeed /=1.2f;
			_mainCameraPosition -= new Vector3(_autoMoveSpeed.x,_autoMoveSpeed.y,0) * _moveSacle / _scale;
			AdjustCameraPosition(ref _mainCameraPosition);
			
			if(Mathf.Abs(_autoMoveSpeed.x) <= 3 && Mathf.Abs(_autoMoveSpeed.y) <= 3){
				_autoMoveSpeed = Vector2.zero;
			}
		}
	}
	
	/// <summary>
	/// Moves along z within the limits and updates both screen-point depths so conversions keep
	/// landing on z = 0. Then bounds are recomputed.
	/// </summary>
	private static void Zoom(float zMove) {
		_mainCameraPosition.z =Mathf.Clamp(_mainCameraPosition.z + zMove,_zMin,_zMax);
		Camera.main.transform.position = _mainCameraPosition;
		_screenCenterPosition.z = Mathf.Abs(_mainCameraPosition.z);
		_touchPosition.z = Mathf.Abs(_mainCameraPosition.z);
		CalcScale ();
	}
	
	/// <summary>
	/// Same six-sample window as TouchMgr, timed with Time.time.
	/// </summary>
	private static void RecodeTouch(float x,float y){
		float dt = Time.time - _lastRecordTime;
		_lastRecordTime = Time.time;
		
		if(_touchs.Count > 5){
			_touchs.RemoveAt(0);
		}
		_touchs.Add(new Vector3(x,y,dt));
	}
	
	private static Vector2 CalcTouchMove(){
		float x = 0,y=0,t=0;
		foreach(Vector3 touch in _touchs){
			x += touch.x;
			y += touch.y;
			t += touch.z;
		}
		
		if(t == 0 || t > (0.5f)) return Vector2.zero;
		
		t = 40 * Mathf.Max(0.05f,t);
		return new Vector2(x/t,y/t);
	}
	
	/// <summary>
	/// Half the visible height is measured from the near-plane offset subtracted in Awake. At the
	/// default z from the example there, (0.3 + 6.195) * tan 30° = 3.75, a view 7.5 units tall
	/// matching 750 pixels. Half width follows from the aspect, and the bounds work as in TouchMgr.
	/// </summary>
	private static void CalcScale(){
		float camHalfVsize = (Camera.main.nearClipPlane - _mainCameraPosition.z) * Mathf.Tan(Camera.main.fieldOfView *.5f * Mathf.Deg2Rad);
		float camHalfH = Camera.main.aspect * camHalfVsize;

		_minX = _startX +  camHalfH;
		_maxX = _mapW - camHalfH;
		_minY = _startY + camHalfVsize;
		_maxY = _mapH - camHalfVsize;

		_scale = _cameraDefaultZ / _mainCameraPosition.z;
		
		AdjustCameraPosition(ref _mainCameraPosition);
	}
	
	private static void AdjustCameraPosition(ref Vector3 position){
		position.x=Mathf.Clamp(position.x,_minX,_maxX);
		position.y=Mathf.Clamp(position.y,_minY,_maxY);
		Camera.main.transform.position = position;
	}
	
	[LuaCallCSharp(GenFlag.No)]
	public static void AdjustCameraPosition(float x,float y,bool animate=false, float time=0.2f){
		if(animate){
			_moveTime = time;
			float dx = x - _mainCameraPosition.x;
			float dy = y - _mainCameraPosition.y;
			_moveSpeed = new Vector2(dx/_moveTime,dy/_moveTime);
			_destPosition = new Vector2(x,y);
		}else{
			_mainCameraPosition.x =x;
			_mainCameraPosition.y = y;
			AdjustCameraPosition(ref _mainCameraPosition);
		}
	}
	
	[LuaCallCSharp(GenFlag.No)]
	public static Vector3 GetCameraPosition(){
		return _mainCameraPosition;
	}
	
	private static void UpdateCameraMove(){
		float dt = Time.deltaTime;
		_moveTime -= dt;
		if(_moveTime <= 0){
			_mainCameraPosition.x = _destPosition.x;
			_mainCameraPosition.y=_destPosition.y;
		}else{
			_mainCameraPosition.x +=_moveSpeed.x * dt;
			_mainCameraPosition.y +=_moveSpeed.y * dt;
		}
		AdjustCameraPosition(ref _mainCameraPosition);
	}
	
	[LuaCallCSharp(GenFlag.No)]
	public static void SetMapSize(float startX, float startY,float w,float h){
		_startX = startX; 
		_startY = startY;
		_mapW = w * _piexl2Meter;
		_mapH = h * _piexl2Meter;
		CalcScale ();
	}
	
	[LuaCallCSharp(GenFlag.No)]
	public static void SetZoomValue(float min,float max){
		float z0 = _cameraDefaultZ / min;
		float z1 = _cameraDefaultZ / max;
		
		_zMax = Mathf.Max(z0,z1);
		_zMin = Mathf.Min(z0,z1);
		
		Zoom (0);
	}
	
	[LuaCallCSharp(GenFlag.No)]
	public static void SetZoomSpeed(float speed){
		_cameraZSpeed = speed;
	}
	
	[LuaCallCSharp(GenFlag.No)]
	public static Vector3 GetCurScreenCenterPostionInWorld() {
		return Camera.main.ScreenToWorldPoint(_screenCenterPosition); 
	}
	
	[LuaCallCSharp(GenFlag.No)]
	public static Vector3 GetPressedPosition() {
		if(Input.touchCount >= 1){
			Touch t = Input.GetTouch(0);
			if(t.phase == TouchPhase.Began || t.phase == TouchPhase.Stationary || t.phase == TouchPhase.Moved){
				return Input.GetTouch(0).position;
			}
		}
		return new Vector3(0, 0, -100);
	}
}

/// <summary>
/// Udid mgr.
/// </summary>
[XLua.LuaCallCSharp(XLua.GenFlag.No)]
public class UDIDMgr
{
	/// <summary>
	/// A native function resolved from "__Internal", the name Unity uses for code linked into the
	/// player itself.
	/// </summary>
	[System.Runtime.InteropServices.DllImport("__Internal", EntryPoint = "GetDeviceUUID")]  
	public extern static string GetDeviceUUID();
	
	/// <summary>
	/// Returns Unity's SystemInfo.deviceUniqueIdentifier; it does not call the native function
	/// above.
	/// </summary>
	public static string GetUDID() 
	{ 
		return UnityEngine.SystemInfo.deviceUniqueIdentifier;
	} 
}
