using UnityEngine;

/// <summary>
/// The type of easy.Last_Use; it holds no members.
/// </summary>
public class Use : MonoBehaviour {
}
