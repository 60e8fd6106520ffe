/*
 * Runs whole-level scenarios. Each test builds a level with Level.Build, advances the simulation
 * with Engine.Run (in seconds) or Engine.Step (one frame), feeds in touches, drags or gamepad
 * input, and then asserts on the fields of the returned easy object and on tagged scene objects.
 * Every class derives from Scene, so each test starts from a reset engine with a seed of 7, which
 * keeps the ranged score checks repeatable. Helper objects and level fields are set up before the
 * first Engine.Run of each test.
 */
using System.Linq;
using UnityEngine;
using UnityStandardAssets.Cameras;
using Xunit;

public class LevelTests : Scene
{
	[Fact]
	public void J1_level_start()
	{
		easy level = Level.Build(bots: 2);
		// The 0.3 s run lets start-up code execute before the first checks; most tests begin the
		// same way.
		Engine.Run(0.3f);
		Assert.Equal("Perso", level.player.name);
		Assert.Equal(5, level.scriptplayer.life);
		Assert.Same(level.player.transform, level.cam.GetComponent<AutoCam>().m_Target);
		// The starting score must fall between 7767 and 8747.
		Assert.InRange(level.score, 7777 - 10, 8747);
		Assert.Equal(1, AndroidAdMobController.instance.interstitialRequests);
		float end = level.objend.transform.position.magnitude;
		Assert.InRange(end, 0, 3500);
		int before = level.score;
		Engine.Run(2);
		// Two more seconds must lower the score by 20 to 80 points, so the score drops while the
		// level runs.
		Assert.InRange(before - level.score, 20, 80);
		// Bots are the Player-tagged objects whose Basic_anim has bot set; with bots: 2 exactly
		// two exist, and each must target the player.
		Basic_anim[] bots = GameObject.FindGameObjectsWithTag("Player").Select(g => g.GetComponent<Basic_anim>()).Where(b => b.bot).ToArray();
		Assert.Equal(2, bots.Length);
		Assert.All(bots, b => Assert.Same(level.player, b.Target));
		Assert.Same(level.player, level.iam);
	}
}

public class TouchTests : Scene
{
	/// <summary>
	/// Counts calls to hitme, so a tap on the crate can be detected.
	/// </summary>
	class Target : MonoBehaviour { public int hits; void hitme() { hits++; } }

	[Fact]
	public void J2_touch_to_move()
	{
		easy level = Level.Build(bots: 0);
		GameObject arrow = new GameObject("Arrow");
		arrow.AddComponent<RectTransform>();
		UnityEngine.UI.Image img = arrow.AddComponent<UnityEngine.UI.Image>();
		arrow.AddComponent<flechelook>();
		// The shadow has its y flag cleared and starts at y = -3. Later it must match the player's
		// x and z while keeping y at -3.
		follow shadow = new GameObject("Shadow").AddComponent<follow>();
		shadow.y = false;
		shadow.transform.position = new Vector3(0, -3, 0);
		Engine.Run(0.3f);
		Vector3 goal = new Vector3(3, 0, 5);
		// Touching the screen projection of goal must put hit_pos within 0.05 of it, and after 3 s
		// the player must stand there.
		Level.Touch(Level.ScreenPoint(goal));
		Assert.True(Vector3.Distance(goal, level.hit_pos.position) < 0.05f);
		Engine.Run(3);
		Assert.True(Vector3.Distance(goal, level.player.transform.position) < 0.05f);
		Vector3 toPlayer = (level.player.transform.position - Camera.main.transform.position).normalized;
		// This compares yaw only: the horizontal angle from the camera to the player must equal
		// the camera's forward yaw within 0.01 rad.
		Assert.InRange(Mathf.Abs(Mathf.Atan2(toPlayer.x, toPlayer.z) - Mathf.Atan2(Camera.main.transform.forward.x, Camera.main.transform.forward.z)), 0, 0.01f);
		Assert.Same(level.player, shadow.target);
		Assert.Equal(new Vector3(goal.x, -3, goal.z), shadow.transform.position);
		Vector3 local = level.player.transform.InverseTransformPoint(level.objend.transform.position);
		// The arrow's z rotation must equal the bearing of objend in the player's local frame,
		// negated and wrapped into 0–360. For objend straight to the player's right (local x 1, z
		// 0), atan2 gives 90, negated that is -90, and wrapped it is 270.
		Assert.InRange(Mathf.Abs(Mathf.Repeat(-Mathf.Atan2(local.x, local.z) * Mathf.Rad2Deg, 360) - arrow.transform.eulerAngles.z), 0, 0.1f);
		Assert.True(img.enabled);
		// Once objend is destroyed, the arrow image must turn off within 0.1 s.
		Object.Destroy(level.objend);
		Engine.Run(0.1f);
		Assert.False(img.enabled);
	}

	[Fact]
	public void J3_swipes_and_taps()
	{
		easy level = Level.Build(bots: 0);
		Target box = Press.Box("Crate", new Vector3(5, 0.5f, -3), Vector3.one).AddComponent<Target>();
		Engine.Run(0.3f);
		// Every drag starts at (400, 300). Here dx is -150 and dy is -10, so drag_left is set, and
		// it must clear again within 0.12 s.
		Press.Drag(new Vector2(400, 300), new Vector2(250, 290));
		Assert.True(level.drag_left);
		Engine.Run(0.12f);
		Assert.False(level.drag_left);
		// With dx -20 and dy +150, drag_up is set.
		Press.Drag(new Vector2(400, 300), new Vector2(380, 450));
		Assert.True(level.drag_up);
		// Here |dx| = |dy| = 100, and the test expects drag_left for that tie.
		Press.Drag(new Vector2(400, 300), new Vector2(300, 200));
		Assert.True(level.drag_left);
		Engine.Run(0.12f);
		Level.Touch(Level.ScreenPoint(box.transform.position));
		Assert.Equal(1, box.hits);
		Assert.Same(box.gameObject, level.PickObj);
		// After finish(), a 200 px drag to the right must not set drag_right.
		level.finish();
		Press.Drag(new Vector2(400, 300), new Vector2(600, 300));
		Assert.False(level.drag_right);
	}
}

public class EndTests : Scene
{
	static int Shown(string name) => GameObject.FindGameObjectsWithTag("Untagged").Count(g => g.name == name);

	[Fact]
	public void J4_end_of_level()
	{
		easy level = Level.Build(bots: 0);
		// With invoke_finish at 1, the level must still be running at 0.9 s and be finished by 1.1
		// s.
		level.invoke_finish = 1;
		Engine.Run(0.9f);
		Assert.False(level.isfinish);
		Engine.Run(0.2f);
		Assert.True(level.isfinish);
		// A second finish() must not add another end canvas, and the score must stay fixed
		// afterwards.
		level.finish();
		Assert.Equal(1, Shown("Canvas_end(Clone)"));
		int score = level.score;
		Engine.Run(1);
		Assert.Equal(score, level.score);
	}

	[Fact]
	public void J5_scoring_and_respawn()
	{
		easy level = Level.Build(bots: 0);
		// The boost button starts hidden, and two sprites are supplied for take_bonus to choose
		// from.
		level.bt_boost = new GameObject("Boost").AddComponent<ETCButton>();
		level.bt_boost.visible = false;
		level.sprite = new[] { new Sprite(), new Sprite() };
		Engine.Run(0.3f);
		int score = level.score;
		// Each award adds an amount within a range: addscore 77–110, take_bonus 100–249 and
		// bot_dead 88–120.
		level.addscore();
		Assert.InRange(level.score - score, 77, 110);
		score = level.score;
		level.take_bonus();
		Assert.InRange(level.score - score, 100, 249);
		Assert.True(level.bt_boost.visible && level.bt_boost.activated);
		Assert.Contains(level.bt_boost.normalSprite, level.sprite);
		score = level.score;
		level.bot_dead();
		Assert.InRange(level.score - score, 88, 120);
		// The dead bot must come back as a second Player-tagged object between 2.9 and 3.1 s after
		// bot_dead.
		Engine.Run(2.9f);
		Assert.Single(GameObject.FindGameObjectsWithTag("Player"));
		Engine.Run(0.2f);
		Assert.Equal(2, GameObject.FindGameObjectsWithTag("Player").Length);
		// Life starts at 5, as J1_level_start asserts. Four hits leave the life display at 1
		// without ending the level, and the fifth hit ends it.
		for (int i = 0; i < 4; i++) level.hit_player();
		Assert.Equal(1, Level.Shown(level.UIlife));
		Assert.False(level.isfinish);
		level.hit_player();
		Assert.True(level.isfinish);
	}
}

public class CarAndDuelTests : Scene
{
	[Fact]
	public void J6_car()
	{
		easy level = Level.Build(bots: 0);
		level.car = new GameObject("Car");
		level.Control_car = new GameObject("Control car");
		level.Control_player = new GameObject("Control player");
		level.Control_enter = new GameObject("Control enter");
		level.cam_car = new GameObject("Cam car");
		level.cam_player = new GameObject("Cam player");
		level.pos_out = Level.Point("Out", new Vector3(6, 0, 2));
		// The exit trigger and a solid wall share a spot, so Control_enter stays hidden until the
		// wall moves to (90, 0, 90) and one frame runs.
		GameObject exit = Press.Box("Exit check", new Vector3(50, 0, 50), Vector3.one, trigger: true);
		exit.AddComponent<check_if_can_out>();
		GameObject wall = Press.Box("Wall", new Vector3(50, 0, 50), Vector3.one);
		Engine.Run(0.3f);
		// After two ChangeCam calls the player must be in the car: is_on is set, iam is the car,
		// the player is hidden, and the car camera and controls are active.
		level.ChangeCam();
		level.ChangeCam();
		Assert.True(level.is_on);
		Assert.Same(level.car, level.iam);
		Assert.False(level.player.activeSelf);
		Assert.True(level.cam_car.activeSelf && level.Control_car.activeSelf && !level.Control_player.activeSelf);
		Engine.Step();
		Assert.False(level.Control_enter.activeSelf);
		wall.transform.position = new Vector3(90, 0, 90);
		Engine.Step();
		Assert.True(level.Control_enter.activeSelf);
		// A third call leaves the car, restores the on-foot camera and controls, and puts the
		// player at pos_out (6, 0, 2).
		level.ChangeCam();
		Assert.False(level.is_on);
		Assert.Same(level.player, level.iam);
		Assert.True(level.player.activeSelf && level.cam_player.activeSelf && !level.Control_car.activeSelf);
		Assert.Equal(new Vector3(6, 0, 2), level.player.transform.position);
	}

	[Fact]
	public void J7_cowboy_duel()
	{
		easy level = Level.Build(bots: 0);
		level.bot_cow = new GameObject("Cowboy");
		Animator cow = level.bot_cow.AddComponent<Animator>();
		level.bouton_shoot = new GameObject("Shoot");
		level.bouton_shoot.AddComponent<ETCButton>();
		level.cam_player = Level.Point("Duel cam", new Vector3(0, 2, -5), "MainCamera");
		level.cam_player.AddComponent<Camera>();
		// level.cam is switched off, so the MainCamera-tagged duel camera is the active one during
		// the shot.
		level.cam.SetActive(false);
		Engine.Run(0.3f);
		// With shoot_ready set, two shots followed by after_shoot must kill the cowboy, add
		// 150–299 points, leave life at 3 and hide the shoot button.
		level.shoot_ready = true;
		int score = level.score;
		level.player_shoot();
		level.player_shoot();
		level.after_shoot();
		Assert.InRange(level.score - score, 150, 299);
		Assert.Equal(3, level.life);
		Assert.True(cow.GetCurrentAnimatorStateInfo(0).IsName("dead"));
		Assert.False(level.bouton_shoot.GetComponent<ETCButton>().visible);
		// Within 1.6 s the cowboy must be destroyed and the two cameras swapped back.
		Engine.Run(1.6f);
		Assert.True(level.bot_cow == null);
		Assert.True(level.cam.activeSelf);
		Assert.False(level.cam_player.activeSelf);
		level.bot_cow = new GameObject("Cowboy 2");
		level.bot_cow.AddComponent<Animator>();
		// This sets up a new cowboy with life 1 and no player shot. after_shoot alone costs the
		// last life, ends the level and plays the player's dead state.
		level.life = 1;
		level.shoot_ready = true;
		level.after_shoot();
		Assert.Equal(0, level.life);
		Assert.True(level.isfinish);
		Assert.True(level.player.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("dead"));
	}
}

public class PadAndCameraTests : Scene
{
	[Fact]
	public void J8_gamepads()
	{
		easy level = Level.Build(bots: 0);
		Engine.Run(0.3f);
		// Player 2's inputs use axis and button names ending in _2, and inpout(2) copies them into
		// inpot[2]; play stays off until Start is pressed.
		Input.SetAxis("L_XAxis_2", 0.5f);
		Input.SetAxis("TriggersR_2", 1);
		Input.SetButton("B_2", true);
		level.inpout(2);
		Assert.Equal(0.5f, level.inpot[2].h);
		Assert.Equal(1, level.inpot[2].trigger_R);
		Assert.True(level.inpot[2].btb);
		Assert.False(level.inpot[2].play);
		GameObject first = level.player;
		// Holding Start_2 across two inpout calls sets start and play and swaps in a new player
		// object for slot 2. One frame later, two players exist.
		Input.SetButton("Start_2", true);
		level.inpout(2);
		level.inpout(2);
		Assert.True(level.inpot[2].start && level.inpot[2].play);
		Assert.NotSame(first, level.player);
		Assert.Equal(2, level.scriptplayer.iam);
		Engine.Step();
		Assert.Equal(2, GameObject.FindGameObjectsWithTag("Player").Length);
	}

	[Fact]
	public void J9_camera_and_pose()
	{
		easy level = Level.Build(bots: 0);
		Engine.Run(0.3f);
		Vector3 start = Camera.main.transform.position;
		GameObject spot = Level.Point("Look here", new Vector3(5, 3, 5));
		// The test expects the camera to reach the spot within 1.2 s and to take the spot's x
		// scale, 40, as its fieldOfView.
		spot.transform.localScale = new Vector3(40, 1, 1);
		level.camera_look_here = spot;
		Engine.Run(1.2f);
		Assert.True(Vector3.Distance(spot.transform.position, Camera.main.transform.position) < 0.01f);
		Assert.Equal(40, Camera.main.fieldOfView, 2);
		// Resest_Camera must restore the starting position and clear camera_look_here.
		level.Resest_Camera();
		Assert.Equal(start, Camera.main.transform.position);
		Assert.Null(level.camera_look_here);
		level.player.transform.position = new Vector3(9, 0, 9);
		level.back_in_pose();
		Assert.Equal(Vector3.zero, level.player.transform.position);
		GameObject near = Level.Point("Near", new Vector3(1, 0, 1)), far = Level.Point("Far", new Vector3(8, 0, 8));
		// proche must return the object nearest the given point. near is about 1.41 away and far
		// about 11.31, so near wins even though far is listed first.
		Assert.Same(near, level.proche(new System.Collections.Generic.List<GameObject> { far, near }, Vector3.zero));
	}
}
