/*
 * Rewrites a UI Text every frame from game or menu state, with doo picking the source. Money and
 * the menu's page prices come from GameManager and Menu. Score, combo and info come from the easy
 * singleton. When that session ends, the object either stays visible or is hidden, according to
 * active_at_end.
 */
using UnityEngine;

public class Txt_Help_gui : MonoBehaviour {
	[SerializeField]
	public enum Do{
		/// <summary>
		/// The life, best_score and nothing values have no branch in Update, so those labels keep
		/// whatever text they already had.
		/// </summary>
		basic ,Money,best_score,cost_car,cost_perso,cost_weapon,score,life,info,combo,time,nothing
	}
	public Do doo ;
	
	public UnityEngine.UI.Text txt;
	public string str;
	public bool active_at_end;
	void Start () {
		txt = GetComponent<UnityEngine.UI.Text>();
	}
	/// <summary>
	/// Clears the shared info message, so every label set to Do.info goes blank on its next Update.
	/// </summary>
	public void after(){
		easy.me.info = string.Empty;
	}
	
	
	
	void Update () {
		
		// Once hidden, this object's Update stops, so it will not reactivate itself.
		if (easy.me!=null && easy.me.isfinish)
			gameObject.SetActive(active_at_end);
		
		if(doo == Do.Money){
			txt.text =str+GameManager.me.money.ToString() ;
		}else if (doo == Do.cost_car)
		{
			
			// The price grows with the page index, so page 0 is free. With Cost 500 on page 3 the
			// label reads str plus 1500; owned items show an empty label.
			if (!GameManager.me.car[Menu.me.page].igot)
			txt.text =str+Menu.me.Cost*Menu.me.page ;
			else txt.text =string.Empty;
		}else if (doo == Do.cost_perso)
		{
			
			if (!GameManager.me.perso[Menu.me.page].igot)
			txt.text =str+Menu.me.Cost*Menu.me.page ;
				else txt.text =string.Empty;
		}
		else if (doo == Do.cost_weapon)
		{
			
			if (!GameManager.me.weapon[Menu.me.page].igot)
				txt.text =str+Menu.me.Cost*Menu.me.page ;
			else txt.text =string.Empty;
		}
		else if (doo == Do.basic)
		{
			// Shows only the fixed prefix.
			txt.text =str;
		}
		
		else if (doo == Do.score)
		{
			// A zero score shows as blank rather than "0".
			if(easy.me.score != 0)	{
				txt.text=easy.me.score.ToString();
			}	else	{
				txt.text=string.Empty;
			}
		}else if (doo == Do.combo)
		{
			// A zero combo hides the label, prefix included.
			if(easy.me.combo != 0)	{
				txt.text=str+easy.me.combo.ToString();
			}	else	{
				txt.text=string.Empty;
			}
		}
		else if (doo == Do.info)
		{
			txt.text=easy.me.info;
		}
		
		
		else if (doo == Do.time)
		{
			// Hour has no padding and minutes have two digits, so 9:05 appears as "9:05".
			txt.text=System.DateTime.Now.Hour.ToString()+":"+System.DateTime.Now.Minute.ToString("00");
		}
	}
}
