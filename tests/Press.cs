/*
 * Simulates host input. Drag presses, moves and releases the mouse with an Engine.Step after each
 * step, so scripts see down, move and up on separate frames. Down calls a target's
 * IPointerDownHandler directly, and Box adds a sized collider to a Level.Point.
 */
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>What the host does for a test: mouse drags, pointer presses, ground boxes.</summary>
public static class Press
{
	public static void Drag(Vector2 from, Vector2 to)
	{
		Input.mousePosition = from;
		Input.SetMouseButton(0, true);
		Engine.Step();
		Input.mousePosition = to;
		Engine.Step();
		Input.SetMouseButton(0, false);
		Engine.Step();
	}

	public static void Down(GameObject target)
	{
		target.GetComponent<IPointerDownHandler>().OnPointerDown(new PointerEventData());
	}

	public static GameObject Box(string name, Vector3 position, Vector3 size, bool trigger = false, string tag = "Untagged")
	{
		GameObject go = Level.Point(name, position, tag);
		BoxCollider box = go.AddComponent<BoxCollider>();
		box.size = size;
		box.isTrigger = trigger;
		return go;
	}
}
