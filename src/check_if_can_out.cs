/*
 * Hides the enter button while something stays inside this trigger and shows it again on exit, but
 * only while easy reports the player is in the car.
 */
using UnityEngine;

public class check_if_can_out : MonoBehaviour {
	public bool ready;
	void Start () {
	
	}
	void Update () {
		
	}
	
	/// <summary>
	/// Runs every physics step while a collider overlaps, so it keeps the button hidden for the
	/// whole overlap.
	/// </summary>
	void OnTriggerStay(Collider Other)
	{
		if (easy.me.is_on)
		{
				ready = false;
				easy.me.Control_enter.SetActive(false);
		}
	}
	
	/// <summary>
	/// The button state is left alone when is_on is false.
	/// </summary>
	void OnTriggerExit(Collider Other) {
		if (easy.me.is_on)
		{
				ready = true;
				easy.me.Control_enter.SetActive(true);
		}
		
		
	}
	
}
