/*
 * Menu buttons act on GameManager.me through the static Menu.me. Paging moves one shared page
 * across whichever list the type names. Buying spends GameManager money and marks items owned, and
 * picking stores the page as the current car or character. The Go handlers load a scene.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// The menu: the page shown in each list and the handlers that bouton calls by name.
/// type names the list: 0 car, 1 perso, 2 weapon. An item costs Cost times its page.
/// </summary>
public class Menu : MonoBehaviour {
	public static Menu me;
	public int page;
	public int Cost;

	void Awake(){
		me = this;
	}

	List<GameManager.item> list(int type){
		if (type == 0) return GameManager.me.car;
		if (type == 1) return GameManager.me.perso;
		return GameManager.me.weapon;
	}

	public void Gauche(int type){
		// Keeps page within the list; with 3 items it stays in 0..2.
		page = Mathf.Clamp(page - 1, 0, list(type).Count - 1);
	}
	public void Droite(int type){
		page = Mathf.Clamp(page + 1, 0, list(type).Count - 1);
	}
	/// <summary>
	/// Refuses an item already owned or one that costs more than the money held, leaving money
	/// unchanged in both cases.
	/// </summary>
	bool pay(GameManager.item it, int price){
		if (it.igot || GameManager.me.money < price) return false;
		GameManager.me.money -= price;
		it.igot = true;
		return true;
	}
	public void Buy(int type){
		// Price grows with the page: with Cost 100, page 0 is free and page 2 costs 200.
		pay(list(type)[page], Cost * page);
	}
	public void Buy_all(int type){
		List<GameManager.item> items = list(type);
		// Buys in list order while the money lasts. Because prices rise with the index, once one
		// item is unaffordable every later unowned one is too.
		for (int i = 0; i < items.Count; i++)
			pay(items[i], Cost * i);
	}
	public void Garvaro(int type){
		// Only owned items can be picked; type 2 passes this check but changes nothing.
		if (!list(type)[page].igot) return;
		if (type == 0) GameManager.me.incar = page;
		else if (type == 1) GameManager.me.inperso = page;
	}
	public void Boost(){
		if (GameManager.me.money < Cost) return;
		GameManager.me.money -= Cost;
		GameManager.me.pow++;
	}
	public void Golevel(string level){
		Application.LoadLevel(level);
	}
	public IEnumerator GolevelNumber(int n){
		GameManager.me.inlevel = n;
		Application.LoadLevel(n);
		yield break;
	}
	public IEnumerator GoToThisLevel(int n){
		Application.LoadLevel(n);
		yield break;
	}
	public void Facebook(string url){
		Application.OpenURL(url);
	}
	public void Tweeter(string url){
		Application.OpenURL(url);
	}
}
