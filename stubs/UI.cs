// Stand-in for Unity's UI (UnityEngine.UI) and pointer events (UnityEngine.EventSystems): values that the scripts set and the host reads.
namespace UnityEngine.UI
{
	public class Text : MonoBehaviour { public string text = string.Empty; }
	public class Slider : MonoBehaviour { public float value; }
	public class Image : MonoBehaviour { public Sprite sprite; }
	public class RawImage : MonoBehaviour { public Texture texture; }
}

namespace UnityEngine.EventSystems
{
	public class PointerEventData { }
	public interface IPointerDownHandler { void OnPointerDown(PointerEventData eventData); }
	public interface IPointerUpHandler { void OnPointerUp(PointerEventData eventData); }
}
