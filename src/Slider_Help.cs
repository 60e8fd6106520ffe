/*
 * Each frame, copies one chosen stat of the selected car, or the player's life, into a UI Slider,
 * with the stat picked by the doo setting. Stats are read from GameManager.me.car at index incar,
 * so the slider follows car changes without any event.
 */
using UnityEngine;

public class Slider_Help : MonoBehaviour {
	[SerializeField]
	public enum Do{
		car_atk ,car_def,car_speed,car_nitro,slider_life
	}
	public Do doo ;
	
	public UnityEngine.UI.Slider slide;
	public string str;
	

	void Start () {
		// Replaces any inspector-assigned slider with the Slider on this same GameObject.
		slide = gameObject.GetComponent<UnityEngine.UI.Slider>();
	}
	
	// Update is called once per frame
	void Update () {
		
		// Slider values are clamped by the Slider's own min and max, so those must match the
		// stat's range.
		if (doo	==	Do.car_atk)
			slide.value = GameManager.me.car[GameManager.me.incar].atk;
		else if (doo == Do.car_def)
			slide.value = GameManager.me.car[GameManager.me.incar].def;
		else if (doo == Do.car_speed)
			slide.value = GameManager.me.car[GameManager.me.incar].speed;
		else if (doo == Do.car_nitro)
			slide.value = GameManager.me.car[GameManager.me.incar].nitro;
		else if (doo == Do.slider_life)
			slide.value = GameManager.me.life;
	}
}
