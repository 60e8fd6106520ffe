// Replacement for the EasyTouch Controls asset: ETCButton, pressed through pointer events, and ETCInput's button query.
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;

public class ETCButton : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
	public bool visible = true;
	public bool activated = true;
	public Sprite normalSprite;
	public Sprite pressedSprite;
	internal int downFrame = -1;

	public void OnPointerDown(PointerEventData eventData)
	{
		if (visible && activated) downFrame = Time.frameCount;
	}
	public void OnPointerUp(PointerEventData eventData) { }
}

public static class ETCInput
{
	/// <summary>True in the frame the button whose object has this name was pressed.</summary>
	public static bool GetButtonDown(string buttonName) =>
		Engine.Components<ETCButton>().Any(b => b.gameObject.name == buttonName && b.downFrame == Time.frameCount);
}
