/*
 * Tests of the Basic_anim character, each run on a fresh level from Level.Build with no bots. A
 * test gets the player from Player() and bots from Spawn, changes their fields or actions, then
 * advances the engine with Engine.Step or Engine.Run and checks life, position, animator state, UI
 * values and level flags. The missile, weapon and grenade prefabs are built inside the tests from
 * Engine.Prefab plus added components. The timings in the asserts (0.12 s, 3.1 s, 3.25 to 3.35 s)
 * are windows the game code is expected to keep.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class CharacterTests : Scene
{
	readonly easy level;

	public CharacterTests() { level = Level.Build(bots: 0); }

	/// <summary>
	/// Copies the character prefab at perso[1] and flags the copy as a bot. The asserts below
	/// expect such a bot to start with 5 life.
	/// </summary>
	static Basic_anim Spawn(Vector3 position)
	{
		GameObject go = (GameObject)Object.Instantiate(GameManager.me.perso[1].iam, position, Quaternion.identity);
		Basic_anim bot = go.GetComponent<Basic_anim>();
		bot.bot = true;
		return bot;
	}

	/// <summary>
	/// Runs the engine first (0.3 s by default) so the level's player has gone through start-up
	/// before the test touches it.
	/// </summary>
	Basic_anim Player(float seconds = 0.3f)
	{
		Engine.Run(seconds);
		return level.scriptplayer;
	}

	[Fact]
	public void J10_state_machine_and_jump()
	{
		Basic_anim p = Player();
		// Moves the player and hit_pos to x = -50 and puts a 1 m crate 0.8 m ahead on z, so
		// hit_forward has something to find.
		level.hit_pos.position = p.transform.position = new Vector3(-50, 0, 0);
		GameObject crate = Press.Box("Crate", new Vector3(-50, 0.5f, 0.8f), Vector3.one);
		Engine.Step();
		Assert.True(p.OnGroud);
		Assert.Same(crate, p.hit_forward());
		// The curve rises to 1 at 0.5 and falls back to 0 at 1. With jump_power 3, y should be 3 ×
		// curve(fraction of the animation). y > 2 needs a curve value above 0.667, which holds
		// only for fractions between about 0.333 and 0.667.
		p.Jump_curve = new AnimationCurve(new Keyframe(0, 0), new Keyframe(0.5f, 1), new Keyframe(1, 0));
		p.jump_power = 3;
		p.meca.Play("jump");
		p.change_action("Jump_Start");
		Engine.Step();
		Assert.Equal(0, p.jump_start);
		Assert.Equal(-50, p.transform.position.x);
		p.change_action("Jump");
		Engine.Run(0.4f);
		float t = p.meca.GetCurrentAnimatorStateInfo(0).normalizedTime % 1;
		Assert.Equal(3 * p.Jump_curve.Evaluate(t), p.transform.position.y, 3);
		Assert.True(p.transform.position.y > 2);
		Assert.False(p.OnGroud);
		p.change_action("Jump_end");
		Engine.Step();
		Assert.True(p.meca.GetCurrentAnimatorStateInfo(0).IsName("move"));
	}

	[Fact]
	public void J11_attack()
	{
		GameObject missile = Engine.Prefab("Missile");
		missile.AddComponent<BoxCollider>().isTrigger = true;
		missile.AddComponent<Missile>();
		Basic_anim.Anim atk = new Basic_anim.Anim
		{
			mode = Basic_anim.Imake.atk, attackFX = Engine.Prefab("Slash"), soundFX = AudioClip.Create("swing", 44100, 1, 44100, false),
			shoot = missile, Explosion = Engine.Prefab("Boom"), Dmg_on_dash = 2, Velo_on_dash = 6,
			direct = Basic_anim.Direction_vector.forward, boost = 4, stop_move = true,
		};
		Basic_anim p = Player();
		p.Action = new List<Basic_anim.Anim> { atk };
		p.make = "atk";
		Basic_anim far = Spawn(new Vector3(0, 0, 12)), near = Spawn(new Vector3(30, 0, 0));
		Engine.Step();
		// Called twice on purpose: there must still be only one Slash(Clone) child.
		p.Every_Start();
		p.Every_Start();
		Assert.Equal(1, Enumerable.Range(0, p.transform.childCount).Count(i => p.transform.GetChild(i).name == "Slash(Clone)"));
		Assert.True(p.odio.isPlaying && p.odio.clip == atk.soundFX);
		Assert.Equal((2f, 6f), (p.Dmg_on_dash, p.Velo_on_dash));
		// A forward boost of 4 is expected to give (0, 0, 4), so the player must face +z.
		Assert.Equal(new Vector3(0, 0, 4), p.velocity_boost_on_impact);
		Assert.False(p.can_move);
		Engine.Step();
		Assert.Null(p.Explosion_obj);
		// After one step the bot 12 m ahead on z is at 4 while the one 30 m off on x keeps 5; 0.9
		// s later the first is at 3.
		Assert.Equal(4, far.life);
		Assert.Equal(5, near.life);
		Engine.Run(0.9f);
		Assert.Equal(3, far.life);
		p.Every_End();
		Assert.True(p.can_move);
	}

	[Fact]
	public void J12_damage_and_death()
	{
		// Removing the NavMeshAgent from the prefab means bots spawned in this test have none.
		Object.Destroy(GameManager.me.perso[1].iam.GetComponent<NavMeshAgent>());
		Basic_anim p = Player();
		Basic_anim bot = Spawn(new Vector3(0, 0, 5));
		bot.Action = new List<Basic_anim.Anim> { new Basic_anim.Anim { mode = Basic_anim.Imake.atk } };
		p.make = "atk";
		Engine.Step();
		int score = level.score;
		// Two hits in a row cost only one life (5 to 4) and add 100 to 199 to score. A hit 0.12 s
		// later lands again (3).
		bot.takedmg(p);
		bot.takedmg(p);
		Assert.Equal(4, bot.life);
		Assert.InRange(level.score - score, 100, 199);
		Assert.Equal(new Vector3(0, 0, 0.5f), bot.velocity_boost_on_impact);
		Assert.True(bot.meca.GetCurrentAnimatorStateInfo(0).IsName("hit"));
		Engine.Run(0.12f);
		bot.takedmg(p);
		Assert.Equal(3, bot.life);
		bot.takedmg_direct(2);
		Assert.Equal(1, bot.life);
		// Dropping the bot to y = -150 should kill it. 3.1 s later it is destroyed, so it compares
		// equal to null.
		bot.transform.position = new Vector3(0, -150, 0);
		Engine.Step();
		Assert.True(bot.dead);
		Engine.Run(3.1f);
		Assert.True(bot == null);
		Assert.Equal(2, GameObject.FindGameObjectsWithTag("Player").Length);
		// The player starts at 5 life: losing 3 shows 2 and the level goes on, and losing 2 more
		// means death and the end of the level.
		p.takedmg_direct(3);
		Assert.Equal(2, Level.Shown(level.UIlife));
		Assert.False(level.isfinish);
		p.takedmg_direct(2);
		Assert.True(p.dead && level.isfinish);
		Assert.Equal(0, Level.Shown(level.UIlife));
	}

	[Fact]
	public void J13_weapons()
	{
		GameObject[] swords = new[] { "Sword", "Axe" }.Select(n =>
		{
			GameObject w = Engine.Prefab(n);
			w.AddComponent<BoxCollider>().isTrigger = true;
			w.AddComponent<Weapon>();
			return w;
		}).ToArray();
		foreach (GameManager.item it in GameManager.me.perso)
		{
			Basic_anim a = it.iam.GetComponent<Basic_anim>();
			a.get_stuff = true;
			a.stuff_obj = swords;
			a.stuffpos = Engine.Prefab("Hand");
			a.stuffpos.transform.parent = it.iam.transform;
			a.stuffpos.transform.localPosition = new Vector3(0, 1, 1);
			a.Action = new List<Basic_anim.Anim> { new Basic_anim.Anim { mode = Basic_anim.Imake.atk, ready = true } };
		}
		GameManager.me.incar = 1;
		Basic_anim p = Player();
		// The player's hand is expected to hold Axe(Clone) at world (0, 1, 1), which is the hand's
		// local place under a player at the origin.
		Weapon axe = p.stuffpos.GetComponentInChildren<Weapon>();
		Assert.Equal("Axe(Clone)", axe.name);
		Assert.Equal(new Vector3(0, 1, 1), axe.transform.position);
		Basic_anim bot = Spawn(new Vector3(0, 0, 3));
		Engine.Step();
		Assert.NotNull(bot.stuffpos.GetComponentInChildren<Weapon>());
		p.make = "atk";
		p.Every_Start();
		// The weapon is armed only between Every_Start and Every_End; in that window the bot 3 m
		// ahead loses one life.
		Assert.True(axe.armed);
		Engine.Run(0.5f);
		Assert.Equal(4, bot.life);
		p.Every_End();
		Assert.False(axe.armed);
	}

	[Fact]
	public void J14_bot_ai()
	{
		Basic_anim p = Player();
		Basic_anim bot = Spawn(new Vector3(10, 0, 0));
		Engine.Run(1);
		Assert.Same(p.gameObject, bot.Target);
		Assert.Same(p.gameObject, level.player);
		Vector3 to = (p.transform.position - bot.transform.position).normalized;
		// A dot product above 0.95 means the bot faces the player within about 18 degrees. It must
		// also hold exactly one of its four buttons.
		Assert.True(Vector3.Dot(bot.transform.forward, to) > 0.95f);
		Assert.Equal(1, new[] { bot.bta, bot.btb, bot.btx, bot.bty }.Count(b => b));
		bot.Target = GameObject.FindGameObjectsWithTag("Respawn")[0];
		bot.transform.position = bot.Target.transform.position;
		level.hit_pos.position = bot.Target.transform.position;
		Engine.Step();
		Assert.Same(p.gameObject, bot.Target);
	}

	/// <summary>
	/// Receives the mount messages; the ridden flag shows whether the player's mount calls reached
	/// it.
	/// </summary>
	class Horse : MonoBehaviour { public bool ridden; void Go_Mount() { ridden = true; } void Dis_Mount() { ridden = false; } }

	[Fact]
	public void J15_mount_and_zones()
	{
		level.bouton_dynamite = new GameObject("Dynamite");
		level.bouton_shoot = new GameObject("Shoot");
		level.bouton_start_fight = new GameObject("Fight");
		ETCButton[] buttons = { level.bouton_dynamite.AddComponent<ETCButton>(), level.bouton_shoot.AddComponent<ETCButton>(), level.bouton_start_fight.AddComponent<ETCButton>() };
		Basic_anim p = Player();
		Horse horse = new GameObject("Horse").AddComponent<Horse>();
		p.Mount = horse.gameObject;
		p.Go_Mount();
		Assert.True(horse.ridden && p.isMount);
		Assert.Equal(p.max_mount_speed, p.max_speed);
		// While mounted, max_speed uses the mount value and all three buttons are hidden.
		Assert.All(buttons, b => Assert.False(b.visible));
		p.Dis_Mount();
		Assert.False(horse.ridden);
		Assert.Equal(p.max_base_speed, p.max_speed);
		// A Build trigger at the player shows the dynamite button. Moving it away and adding a
		// Saloon trigger swaps that for the fight button.
		GameObject build = Press.Box("Build", new Vector3(0, 1, 0), Vector3.one, trigger: true, tag: "Build");
		Engine.Step();
		Assert.True(buttons[0].visible);
		build.transform.position = new Vector3(0, 1, 50);
		Press.Box("Saloon", new Vector3(0, 1, 0), Vector3.one, trigger: true, tag: "Saloon");
		Engine.Step();
		Assert.False(buttons[0].visible);
		Assert.True(buttons[2].visible);
	}

	[Fact]
	public void J16_grenade()
	{
		level.explosion = Engine.Prefab("Boom");
		level.life = 2;
		GameObject g = Engine.Prefab("Grenade");
		g.AddComponent<BoxCollider>().isTrigger = true;
		g.AddComponent<Rigidbody>().isKinematic = true;
		g.AddComponent<grenade>();
		Basic_anim p = Player();
		Basic_anim bot = Spawn(new Vector3(40, 0, 40));
		GameObject thrown = (GameObject)Object.Instantiate(g, new Vector3(0, 1, 5), Quaternion.identity);
		Engine.Run(0.35f);
		// 0.35 s after being placed, the grenade should move at (0, 5, 15) with a solid collider.
		Assert.Equal(new Vector3(0, 5, 15), thrown.GetComponent<Rigidbody>().velocity);
		Assert.False(thrown.GetComponent<Collider>().isTrigger);
		// It must still exist at 3.25 s and be gone at 3.35 s, costing one level life. The second
		// grenade ends the level, while the bot 40 m away keeps 5.
		Engine.Run(2.9f);
		Assert.Equal(2, level.life);
		Engine.Run(0.1f);
		Assert.True(thrown == null);
		Assert.Equal(1, level.life);
		Assert.Equal(1, Level.Shown(level.UIlife));
		Assert.False(level.isfinish);
		Object.Instantiate(g, new Vector3(0, 1, 5), Quaternion.identity);
		Engine.Run(3.4f);
		Assert.True(level.isfinish);
		Assert.Equal(5, bot.life);
	}

	[Fact]
	public void J17_dash_hit()
	{
		Basic_anim p = Player();
		// A bot 0.8 m ahead takes the dash damage of 2 on the first step and goes into bighit. A
		// second step must not hit it again.
		Basic_anim bot = Spawn(new Vector3(0, 0, 0.8f));
		p.Dmg_on_dash = 2;
		p.Velo_on_dash = 5;
		Engine.Step();
		Assert.Equal(3, bot.life);
		Assert.True(bot.velocity_boost_on_impact.z > 3);
		Assert.True(bot.meca.GetCurrentAnimatorStateInfo(0).IsName("bighit"));
		Engine.Step();
		Assert.Equal(3, bot.life);
	}
}
