/*
 * Covers the HUD labels and sliders and the shop buttons. Data fills the car, perso and weapon
 * lists of a GameManager with three items each: only item 0 is owned, and item i has atk 10·i and
 * speed i. It then sets money and sets life to 4. Button wraps a bouton around one action, and
 * Press.Down fires it directly, so each assertion sees the state right after one press.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests : Scene
{
	static GameManager Data(int money, GameManager gm = null)
	{
		gm = gm ?? new GameObject("GameManager").AddComponent<GameManager>();
		foreach (var list in new[] { gm.car, gm.perso, gm.weapon })
			for (int i = 0; i < 3; i++) list.Add(new GameManager.item { igot = i == 0, atk = 10 * i, speed = i });
		gm.money = money;
		gm.life = 4;
		return gm;
	}

	static GameObject Button(bouton.Do action, int type = 0, string info = "", bool routine = false, string name = "Button")
	{
		GameObject go = new GameObject(name);
		bouton b = go.AddComponent<bouton>();
		b.doo = action; b.type = type; b.info = info; b.routine = routine;
		return go;
	}

	[Fact]
	public void J20_hud()
	{
		easy level = Level.Build(bots: 0);
		Data(300, GameManager.me);
		Menu menu = new GameObject("Menu").AddComponent<Menu>();
		menu.Cost = 100;
		menu.page = 1;
		Text Label(Txt_Help_gui.Do doo, string str = "", bool atEnd = false)
		{
			GameObject go = new GameObject(doo.ToString());
			Text t = go.AddComponent<Text>();
			Txt_Help_gui h = go.AddComponent<Txt_Help_gui>();
			h.doo = doo; h.str = str; h.active_at_end = atEnd;
			return t;
		}
		Text money = Label(Txt_Help_gui.Do.Money, "$", atEnd: true), car = Label(Txt_Help_gui.Do.cost_car), combo = Label(Txt_Help_gui.Do.combo, "x");
		Slider atk = new GameObject("Atk").AddComponent<Slider>(), life = new GameObject("Life").AddComponent<Slider>();
		atk.gameObject.AddComponent<Slider_Help>().doo = Slider_Help.Do.car_atk;
		life.gameObject.AddComponent<Slider_Help>().doo = Slider_Help.Do.slider_life;
		Engine.Run(0.3f);
		// Money shows with its $ prefix, cost_car shows the Cost of 100 for the unowned car on
		// page 1, and combo is blank. The atk slider reads car 0's atk of 0, and the life slider
		// reads 4.
		Assert.Equal(("$300", "100", ""), (money.text, car.text, combo.text));
		Assert.Equal((0f, 4f), (atk.value, life.value));
		GameManager.me.car[1].igot = true;
		GameManager.me.incar = 2;
		level.combo = 3;
		Engine.Step();
		// Owning car 1 blanks the cost label, combo 3 shows as x3, and incar 2 moves the atk
		// slider to car 2's atk of 20.
		Assert.Equal(("", "x3", 20f), (car.text, combo.text, atk.value));
		level.finish();
		Engine.Step();
		Assert.True(money.gameObject.activeSelf);
		Assert.False(car.gameObject.activeSelf);
	}

	[Fact]
	public void J21_menu_buttons()
	{
		GameManager gm = Data(250);
		Menu menu = new GameObject("Menu").AddComponent<Menu>();
		menu.Cost = 100;
		GameObject right = Button(bouton.Do.Droite), left = Button(bouton.Do.Gauche), buy = Button(bouton.Do.Buy), pick = Button(bouton.Do.Garvaro);
		Engine.Step();
		// Pages stay between 0 and 2: left at page 0 keeps 0, and two rights from page 1 stop at
		// 2.
		Press.Down(left);
		Assert.Equal(0, menu.page);
		Press.Down(right);
		Press.Down(buy);
		Assert.Equal((1, true, 150), (menu.page, gm.car[1].igot, gm.money));
		Press.Down(right);
		Press.Down(right);
		// Buying on page 2 with 150 money leaves car 2 unowned, and picking an unowned car keeps
		// incar at 0.
		Press.Down(buy);
		Press.Down(pick);
		Assert.Equal((2, false, 150, 0), (menu.page, gm.car[2].igot, gm.money, gm.incar));
		Press.Down(left);
		Press.Down(pick);
		Assert.Equal(1, gm.incar);
		Press.Down(Button(bouton.Do.Boost));
		Assert.Equal((1, 50), (gm.pow, gm.money));
		gm.money = 100;
		// Buy_all with type 1 and 100 money buys perso 1 and leaves perso 2 unowned.
		Press.Down(Button(bouton.Do.Buy_all, type: 1));
		Assert.Equal((true, false, 0), (gm.perso[1].igot, gm.perso[2].igot, gm.money));
		Press.Down(Button(bouton.Do.Golevel, info: "Desert"));
		Assert.Equal("Desert", Application.loadedLevel);
		// With routine set, GolevelNumber takes the level from the button's name, "3", and stores
		// it in inlevel.
		Press.Down(Button(bouton.Do.GolevelNumber, routine: true, name: "3"));
		Assert.Equal(("3", 3), (Application.loadedLevel, gm.inlevel));
		Press.Down(Button(bouton.Do.Tweeter, info: "https://share.example/game"));
		Assert.Equal("https://share.example/game", Application.openedURL);
	}
}
