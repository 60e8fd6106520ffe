using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The game's data across the menu and the levels: the cars, characters and weapons with what is
/// owned, the picks, the level, the power, the money and the life.
/// </summary>
public class GameManager : MonoBehaviour {
	public static GameManager me;

	[System.Serializable]
	public class item{
		public GameObject iam;
		public float atk;
		public float def;
		public float speed;
		public float nitro;
		public bool igot;
	}

	public List<item> car = new List<item>();
	public List<item> perso = new List<item>();
	public List<item> weapon = new List<item>();
	public int incar;
	public int inperso;
	public int inlevel;
	public int pow;
	public int money;
	public int life;

	void Awake(){
		me = this;
	}
}
