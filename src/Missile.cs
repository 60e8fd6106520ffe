using UnityEngine;

/// <summary>
/// A shot made by Basic_anim.Shoot: it flies along its forward, and the first other character
/// that it touches takes damage from mono, the shooter.
/// </summary>
public class Missile : MonoBehaviour {
	public Basic_anim mono;
	public float speed = 20;
	private bool hit_done;

	void Update(){
		transform.position += transform.forward * speed * Time.deltaTime;
	}

	void OnTriggerEnter(Collider Other){
		if (hit_done) return;
		Basic_anim target = Other.gameObject.GetComponent<Basic_anim>();
		if (target != null && target != mono) {
			hit_done = true;
			target.takedmg(mono);
		}
	}
}
