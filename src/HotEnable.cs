using UnityEngine;

/// <summary>
/// Marks an object, such as the sabre after a Katana death; it holds no members.
/// </summary>
public class HotEnable : MonoBehaviour {
}
