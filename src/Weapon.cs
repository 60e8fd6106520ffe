using UnityEngine;

/// <summary>
/// The script on a weapon prefab, placed under a character's stuffpos. Armed by the
/// ready_to_fight broadcast, it hurts the other characters that it touches.
/// </summary>
public class Weapon : MonoBehaviour {
	public bool armed;

	public void ready_to_fight(bool ready){
		armed = ready;
	}

	void OnTriggerEnter(Collider Other){
		if (!armed) return;
		Basic_anim owner = transform.root.GetComponent<Basic_anim>();
		Basic_anim target = Other.gameObject.GetComponent<Basic_anim>();
		if (target != null && owner != null && target != owner)
			target.takedmg(owner);
	}
}
