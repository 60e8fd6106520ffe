// Replacement for the EasyTouch asset: gestures read from the mouse each frame, raised as EasyTouch's static events.
using UnityEngine;

public class Gesture
{
	public enum SwipeDirection { None, Left, Right, Up, Down, UpLeft, UpRight, DownLeft, DownRight }
	public Vector2 position;
	public Vector2 startPosition;
	public Vector2 swipeVector;
	public SwipeDirection swipe;
	public GameObject pickedObject;

	public float GetSwipeOrDragAngle() => Mathf.Atan2(swipeVector.y, swipeVector.x) * Mathf.Rad2Deg;

	/// <summary>The touch's point on the screen taken at the camera depth of worldPos.</summary>
	public Vector3 GetTouchToWorldPoint(Vector3 worldPos)
	{
		Camera cam = Camera.main;
		Ray ray = cam.ScreenPointToRay(position);
		Vector3 forward = cam.transform.forward;
		float depth = Vector3.Dot(worldPos - ray.origin, forward);
		return ray.origin + ray.direction * (depth / Vector3.Dot(ray.direction, forward));
	}
}

public class EasyTouch : MonoBehaviour
{
	public delegate void GestureHandler(Gesture gesture);
	public static event GestureHandler On_TouchStart, On_TouchDown, On_TouchUp, On_DragStart, On_Drag, On_DragEnd;

	/// <summary>How far in pixels a touch moves before it is a drag.</summary>
	public float dragThreshold = 5;
	bool touching, dragging;
	Vector2 start;

	/// <summary>
	/// This stub reads only mouse button 0 and the mouse position as a single touch; EasyTouch
	/// itself also reads screen touches, including several fingers.
	/// </summary>
	void Update()
	{
		bool down = Input.GetMouseButton(0);
		if (!down && !touching) return;
		bool starting = down && !touching;
		if (starting) { touching = true; dragging = false; start = Input.mousePosition; }
		Gesture g = Make();
		if (starting) On_TouchStart?.Invoke(g);
		if (down)
		{
			if (!dragging && g.swipeVector.magnitude > dragThreshold) { dragging = true; On_DragStart?.Invoke(g); }
			if (dragging) On_Drag?.Invoke(g);
			On_TouchDown?.Invoke(g);
			return;
		}
		touching = false;
		if (dragging) On_DragEnd?.Invoke(g);
		On_TouchUp?.Invoke(g);
	}

	Gesture Make()
	{
		Gesture g = new Gesture { position = Input.mousePosition, startPosition = start };
		g.swipeVector = g.position - start;
		g.swipe = Direction(g.swipeVector);
		Camera cam = Camera.main;
		if (cam != null && Physics.Raycast(cam.ScreenPointToRay(g.position), out RaycastHit hit)) g.pickedObject = hit.collider.gameObject;
		return g;
	}

	static Gesture.SwipeDirection Direction(Vector2 v)
	{
		if (v.magnitude == 0) return Gesture.SwipeDirection.None;
		float a = Mathf.Repeat(Mathf.Atan2(v.y, v.x) * Mathf.Rad2Deg + 22.5f, 360);
		Gesture.SwipeDirection[] sectors = {
			Gesture.SwipeDirection.Right, Gesture.SwipeDirection.UpRight, Gesture.SwipeDirection.Up, Gesture.SwipeDirection.UpLeft,
			Gesture.SwipeDirection.Left, Gesture.SwipeDirection.DownLeft, Gesture.SwipeDirection.Down, Gesture.SwipeDirection.DownRight };
		return sectors[(int)(a / 45) % 8];
	}
}
