/*
 * Builds a playable level scene in code and gives helpers to drive it from outside. Build creates
 * the camera rig, ground, respawn points, a GameManager holding two character prefabs, the score
 * and life HUD, EasyTouch and a configured easy component, and returns that component. Build also
 * stores the score Text in score_text, so that field is null until Build has run. ScreenPoint,
 * Touch and Shown let a caller tap a world point and read the life display.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.Cameras;

/// <summary>
/// What the level's scene would hold, built in code: camera, ground, respawn points, the
/// GameManager with a player and a bot prefab, easy, EasyTouch, a score text and a life GroupUi.
/// </summary>
public static class Level
{
	/// <summary>
	/// Used twice: as the ground object's layer and, shifted, as the easy ground mask (1 &lt;&lt; 9
	/// = 512, so only this layer is selected).
	/// </summary>
	public const int Ground_layer = 9;
	public static Text score_text;

	/// <summary>A character prefab as Basic_anim expects it: animator, agent, controller, sound.</summary>
	public static GameObject Character(string name)
	{
		// Engine.Prefab keeps the object outside the scene, so the character only runs once
		// Instantiate puts a copy into the scene.
		GameObject go = Engine.Prefab(name);
		go.tag = "Player";
		go.layer = 8;
		go.AddComponent<CharacterController>().center = new Vector3(0, 1, 0);
		go.AddComponent<NavMeshAgent>();
		go.AddComponent<AudioSource>();
		go.AddComponent<Animator>().Play("move");
		Basic_anim anim = go.AddComponent<Basic_anim>();
		anim.make = "no";
		return go;
	}

	public static GameObject Point(string name, Vector3 position, string tag = "Untagged")
	{
		GameObject go = new GameObject(name) { tag = tag };
		go.transform.position = position;
		return go;
	}

	public static easy Build(int bots = 1)
	{
		GameObject rig = Point("Camera rig", Vector3.zero);
		rig.AddComponent<AutoCam>();
		GameObject cam = Point("Main Camera", new Vector3(0, 12, -16), "MainCamera");
		cam.transform.LookAt(Vector3.zero);
		cam.AddComponent<Camera>();
		// Parenting to the rig means that when AutoCam moves the rig, the camera keeps its (0, 12,
		// -16) offset and its look at the origin.
		cam.transform.parent = rig.transform;

		GameObject ground = Point("Ground", Vector3.zero, "Terrain");
		ground.layer = Ground_layer;
		BoxCollider box = ground.AddComponent<BoxCollider>();
		// A box 1 high with its center at -0.5 has its top face at y = 0, so the walkable surface
		// is y = 0, spanning -200 to 200 on x and z.
		box.center = new Vector3(0, -0.5f, 0);
		box.size = new Vector3(400, 1, 400);

		Point("Respawn A", new Vector3(20, 0, 20), "Respawn");
		Point("Respawn B", new Vector3(-20, 0, 20), "Respawn");

		GameManager gm = new GameObject("GameManager").AddComponent<GameManager>();
		// Only the first character is marked as owned; the second keeps igot false.
		gm.perso.Add(new GameManager.item { iam = Character("Garvaro"), igot = true });
		gm.perso.Add(new GameManager.item { iam = Character("Bandit") });
		gm.life = 5;

		GameObject hud = new GameObject("Canvas");
		GameObject score = new GameObject("Score");
		score.transform.parent = hud.transform;
		score_text = score.AddComponent<Text>();
		score.AddComponent<Txt_Help_gui>().doo = Txt_Help_gui.Do.score;
		GroupUi life = new GameObject("Life").AddComponent<GroupUi>();
		life.transform.parent = hud.transform;
		// Five icons, matching the "of 5" that Program prints; GroupUi.change(n) then shows the
		// first n of them.
		life.icons = Enumerable.Range(0, 5).Select(i => new GameObject("Heart " + i)).ToArray();
		foreach (GameObject icon in life.icons) icon.transform.parent = life.transform;

		new GameObject("EasyTouch").AddComponent<EasyTouch>();

		GameObject level = new GameObject("easy");
		easy e = level.AddComponent<easy>();
		e.inpot = new List<easy.control> { new easy.control(), new easy.control(), new easy.control(), new easy.control() };
		e.create_player = true;
		e.bot_nombre = bots;
		e.cam = rig;
		e.objend = new GameObject("End");
		e.layer_ground = 1 << Ground_layer;
		e.son_take_bonus = level.AddComponent<AudioSource>();
		e.son_push_bonus = level.AddComponent<AudioSource>();
		e.UIlife = life;
		e.life = 3;
		return e;
	}

	/// <summary>The screen point where a world point shows through Camera.main.</summary>
	public static Vector2 ScreenPoint(Vector3 world)
	{
		Camera cam = Camera.main;
		Vector3 local = cam.transform.InverseTransformPoint(world);
		float tan = (float)System.Math.Tan(cam.fieldOfView * Mathf.Deg2Rad / 2), aspect = (float)Screen.width / Screen.height;
		// Pinhole projection in camera space: x/z and y/z are scaled by the half-angle tangent (x
		// also by aspect) into -1..1, then mapped to pixels. A point straight ahead (local x = y =
		// 0) lands at (width/2, height/2). The point must be in front of the camera (local.z > 0),
		// or the result is mirrored or divides by zero.
		return new Vector2((local.x / local.z / tan / aspect + 1) / 2 * Screen.width, (local.y / local.z / tan + 1) / 2 * Screen.height);
	}

	/// <summary>A press and release of the mouse at a screen point, a frame each.</summary>
	public static void Touch(Vector2 screen)
	{
		Input.mousePosition = screen;
		// Press and release fall in separate Steps, so the EasyTouch stub sees the button down in
		// one frame and up in the next. Both frames use the same position, so the swipe is zero
		// and no drag starts.
		Input.SetMouseButton(0, true);
		Engine.Step();
		Input.SetMouseButton(0, false);
		Engine.Step();
	}

	/// <summary>
	/// Counts the icons that are active themselves, which is the life currently shown.
	/// </summary>
	public static int Shown(GroupUi ui) => ui.icons.Count(i => i.activeSelf);
}
