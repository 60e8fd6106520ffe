/*
 * Tests the katana duel, pickups, the promo banner's download and fallback, and several small
 * scripts, each on a fresh Scene. The promo test points HttpClient.DefaultProxy at a local
 * listener so the banner's requests get canned replies. It restores the proxy in a finally block,
 * because that setting is shared by the whole process. The other tests build their objects by
 * hand, advance frames with Engine.Step or Engine.Run, and compare component state.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class KatanaTests : Scene
{
	/// <summary>
	/// Builds a fighter on a 1×2×1 trigger box, with an Animator already in idle, a separate target
	/// object and a Sabre child. The mask limits the fighter's raycasts to the ground layer.
	/// </summary>
	static Katana Fighter(string name, Vector3 position, bool bot)
	{
		GameObject go = Press.Box(name, position, new Vector3(1, 2, 1), trigger: true);
		Animator meca = go.AddComponent<Animator>();
		meca.Play("idle");
		Katana k = go.AddComponent<Katana>();
		k.meca = meca;
		k.bot = bot;
		k.Bot_Speed = new Vector2(0.5f, 1);
		k.Target = new GameObject(name + " target");
		k.mask = 1 << Level.Ground_layer;
		k.Sabre = new GameObject("Sabre");
		k.Sabre.transform.parent = go.transform;
		return k;
	}

	[Fact]
	public void J18_katana_duel()
	{
		easy level = Level.Build(bots: 0);
		Katana player = Fighter("Samurai", new Vector3(30, 2, 0), false), bot = Fighter("Ronin", new Vector3(-30, 2, 0), true);
		Engine.Run(0.3f);
		// A 200 px leftward drag has the vector (-200, 10), which points at about 177 degrees,
		// inside the asserted 170–180, and it starts atk1. The target must land within 1 unit
		// along x of where the final mouse ray meets the ground.
		Press.Drag(new Vector2(500, 200), new Vector2(300, 210));
		Assert.True(player.meca.GetCurrentAnimatorStateInfo(0).IsName("atk1"));
		Assert.InRange(player.gestureangle, 170, 180);
		Assert.True(Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out RaycastHit hit, 500, 1 << Level.Ground_layer));
		Assert.InRange(player.Target.transform.position.x - hit.point.x, 0, 1);
		// An upward drag while atk1 plays must not change the attack, and the bot must stay idle.
		Press.Drag(new Vector2(500, 200), new Vector2(500, 400));
		Assert.True(player.meca.GetCurrentAnimatorStateInfo(0).IsName("atk1"));
		Assert.True(bot.meca.GetCurrentAnimatorStateInfo(0).IsName("idle"));
		player.meca.Play("idle");
		// After a reset to idle, tilting the camera up makes the same upward drag pick atk3, so
		// the attack choice depends on the camera's orientation as well as on the drag.
		Camera.main.transform.LookAt(new Vector3(0, 100, 0));
		Press.Drag(new Vector2(500, 200), new Vector2(500, 400));
		Assert.True(player.meca.GetCurrentAnimatorStateInfo(0).IsName("atk3"));
		Engine.Run(0.9f);
		// Within 0.9 s the bot must be in exactly one of atk1 to atk8; Single throws otherwise.
		Assert.StartsWith("atk", new[] { 1, 2, 3, 4, 5, 6, 7, 8 }.Select(i => "atk" + i).Single(s => bot.meca.GetCurrentAnimatorStateInfo(0).IsName(s)));
		int score = level.score;
		GameObject blade = Press.Box("Blade", new Vector3(30, 2, 10), Vector3.one);
		player.life = 14;
		// Moving the solid blade onto the player's trigger must cost 5–9 of 14 life, add 50–99
		// points and play hit. Moving the blade away for a frame lets the next overlap start as a
		// new contact.
		blade.transform.position = player.transform.position;
		Engine.Step();
		Assert.InRange(14 - player.life, 5, 9);
		Assert.InRange(level.score - score, 50, 99);
		Assert.True(player.meca.GetCurrentAnimatorStateInfo(0).IsName("hit"));
		blade.transform.position = new Vector3(30, 2, 10);
		Engine.Step();
		player.life = 5;
		blade.transform.position = player.transform.position;
		// With life 5 the second hit kills: the player is dead, the level ends, the dead animator
		// bool is set, and the Sabre gets a HotEnable.
		Engine.Step();
		Assert.True(player.dead && level.isfinish && player.meca.GetBool("dead"));
		Assert.NotNull(player.Sabre.GetComponent<HotEnable>());
	}
}

public class PickupTests : Scene
{
	[Fact]
	public void J19_pickups()
	{
		easy level = Level.Build(bots: 0);
		GameObject coin = Press.Box("Coin", new Vector3(0, 1, 3), Vector3.one, trigger: true);
		coin.AddComponent<hit>();
		level.obj_bonus = new[] { Engine.Prefab("Gem"), Engine.Prefab("Star") };
		GameObject spawner = Level.Point("Spawner", new Vector3(7, 0, 7));
		Engine.Run(0.3f);
		// The crate is placed on the coin to show that an overlap with another collider does not
		// collect it.
		GameObject crate = Press.Box("Crate", new Vector3(0, 1, 3), Vector3.one);
		Engine.Step();
		Assert.True(coin.activeSelf);
		int score = level.score;
		// Moving the player and hit_pos onto the coin must collect it within one frame, for 73–110
		// points.
		level.player.transform.position = new Vector3(0, 0, 3);
		level.hit_pos.position = level.player.transform.position;
		Engine.Step();
		Assert.False(coin.activeSelf);
		Assert.InRange(level.score - score, 73, 110);
		// instance_Random, added after start, must spawn exactly one of the two prefabs at the
		// spawner's position.
		spawner.AddComponent<instance_Random>();
		Engine.Step();
		GameObject made = GameObject.FindGameObjectsWithTag("Untagged").Single(g => g.name == "Gem(Clone)" || g.name == "Star(Clone)");
		Assert.Equal(spawner.transform.position, made.transform.position);
	}
}

public class PromoTests : Scene
{
	/// <summary>
	/// Builds a banner with a RawImage, plus the fallback market URL and ad network that the
	/// assertions expect when no usable reply arrives.
	/// </summary>
	static Promo Banner()
	{
		GameObject go = new GameObject("Promo");
		go.AddComponent<UnityEngine.UI.RawImage>();
		Promo promo = go.AddComponent<Promo>();
		promo.defaultMarketUrl = "market://default";
		promo.defaultAdNetwork = "none";
		return promo;
	}

	static void Wait(System.Func<bool> done)
	{
		// Steps the engine, sleeping 10 ms per frame so background downloads can progress, until
		// done holds or 1000 frames pass. It never fails by itself; the asserts that follow do.
		for (int i = 0; i < 1000 && !done(); i++) { Engine.Step(); System.Threading.Thread.Sleep(10); }
	}

	/// <summary>Answers each request through HttpClient.DefaultProxy, a listener on this machine.</summary>
	static System.Collections.Generic.List<string> Serve(params string[] answers)
	{
		// Port 0 lets the system choose a free port, which then becomes the proxy address.
		var listener = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
		listener.Start();
		System.Net.Http.HttpClient.DefaultProxy = new System.Net.WebProxy("http://localhost:" + ((System.Net.IPEndPoint)listener.LocalEndpoint).Port);
		var asked = new System.Collections.Generic.List<string>();
		// The listener handles one connection per canned answer. It records the request target,
		// skips the headers up to the blank line, and writes a 200 reply with an exact
		// Content-Length and Connection: close before the client is disposed.
		System.Threading.Tasks.Task.Run(() =>
		{
			foreach (string answer in answers)
				using (var client = listener.AcceptTcpClient())
				{
					var stream = client.GetStream();
					var reader = new System.IO.StreamReader(stream);
					// Through a proxy the request line carries the absolute URL, so asked holds
					// full URLs.
					asked.Add(reader.ReadLine().Split(' ')[1]);
					while (reader.ReadLine() != "") { }
					byte[] body = System.Text.Encoding.UTF8.GetBytes(answer);
					byte[] head = System.Text.Encoding.ASCII.GetBytes("HTTP/1.1 200 OK\r\nContent-Length: " + body.Length + "\r\nConnection: close\r\n\r\n");
					stream.Write(head); stream.Write(body);
				}
			listener.Stop();
		});
		return asked;
	}

	[Fact]
	public void J22_promo()
	{
		var proxy = System.Net.Http.HttpClient.DefaultProxy;
		try
		{
			Promo promo = Banner();
			// With no local server, the banner must give up on the network and keep its defaults
			// and built-in picture.
			Wait(() => !promo.hasNetwork);
			Assert.Equal(("market://default", "none", "0"), (promo.AutoPromoMarketUrl, promo.CurrentAdNetwork, promo.ModeAgressif));
			Assert.Equal("DefaultPromoPic", promo.GetComponent<UnityEngine.UI.RawImage>().texture.name);
			promo.OnPointerDown(null);
			Assert.Equal("market://default", Application.openedURL);

			// The first reply supplies the market URL, ad network and mode from its ###-separated
			// fields. Its third field names the picture fetched by the second request, and that
			// picture's bytes must end up in the texture.
			var asked = Serve("1###market://details?id=demo###promo.example/pic.png###admob###1", "PNG");
			promo = Banner();
			Wait(() => promo.GetComponent<UnityEngine.UI.RawImage>().texture?.name == "www");
			Assert.Equal(new[] { "http://promo.example/adz/_call.php?game=65", "http://promo.example/pic.png" }, asked);
			Assert.Equal(("market://details?id=demo", "admob", "1"), (promo.AutoPromoMarketUrl, promo.CurrentAdNetwork, promo.ModeAgressif));
			Assert.Equal("PNG", System.Text.Encoding.ASCII.GetString(((Texture2D)promo.GetComponent<UnityEngine.UI.RawImage>().texture).bytes));

			// A reply with only two fields must leave the defaults in place while hasNetwork stays
			// true.
			Serve("1###market://only");
			promo = Banner();
			Wait(() => promo.ModeAgressif == "0");
			Assert.Equal(("market://default", "none", true), (promo.AutoPromoMarketUrl, promo.CurrentAdNetwork, promo.hasNetwork));
		}
		finally { System.Net.Http.HttpClient.DefaultProxy = proxy; }
	}
}

public class SmallScriptTests : Scene
{
	[Fact]
	public void J23_fps_counter()
	{
		GameObject cam = new GameObject("Camera") { tag = "MainCamera" };
		cam.AddComponent<Camera>();
		cam.AddComponent<TFFPS>();
		Engine.Step();
		// The first frame shows a placeholder label; after 0.6 s every label must hold 49 or 50.
		Assert.Equal("---", GUI.labels.Last().text);
		Engine.Run(0.6f);
		Assert.All(GUI.labels, l => Assert.InRange(int.Parse(l.text), 49, 50));
		Assert.Equal((Color.black, Color.white), (GUI.labels[0].color, GUI.labels[1].color));
	}

	[Fact]
	public void J24_animation_button()
	{
		ETCButton ball = new GameObject("ball").AddComponent<ETCButton>();
		MecaSpeed kick = new GameObject("Kicker").AddComponent<MecaSpeed>();
		kick.anime = kick.gameObject.AddComponent<Animator>();
		kick.son = kick.gameObject.AddComponent<AudioSource>();
		kick.son.clip = AudioClip.Create("kick", 100, 1, 100, false);
		kick.go = "kick";
		Engine.Step();
		// A press on the hidden button must start no sound. Once the button is visible, a press
		// plays both the kick state and the clip.
		Assert.False(kick.anime.GetCurrentAnimatorStateInfo(0).IsName("kick"));
		ball.visible = false;
		Press.Down(ball.gameObject);
		Engine.Step();
		Assert.False(kick.son.isPlaying);
		ball.visible = true;
		Press.Down(ball.gameObject);
		Engine.Step();
		Assert.True(kick.anime.GetCurrentAnimatorStateInfo(0).IsName("kick") && kick.son.isPlaying);
	}

	[Fact]
	public void J25_show_at_start()
	{
		easy level = Level.Build(bots: 0);
		GameObject Shown(Sactive.Do when, Vector3 at)
		{
			GameObject go = Level.Point(when.ToString(), at);
			go.AddComponent<Sactive>().atstart = when;
			return go;
		}
		GameObject early = Shown(Sactive.Do.time, Vector3.zero), near = Shown(Sactive.Do.Distance, new Vector3(-5, 0, 0)),
			far = Shown(Sactive.Do.Distance, new Vector3(-20, 0, 0)), pow = Shown(Sactive.Do.pow, Vector3.zero);
		// After 3 s the time-based object and the one 20 units away must be active, while the one
		// 5 units away and the pow one must not.
		Engine.Run(3);
		Assert.Equal((true, false, true, false), (early.activeSelf, near.activeSelf, far.activeSelf, pow.activeSelf));
		GameManager.me.pow = 1;
		level.isfinish = true;
		// For objects created after pow becomes 1 and the level ends, only the pow one turns on in
		// the first frame.
		GameObject late = Shown(Sactive.Do.time, Vector3.zero), end = Shown(Sactive.Do.isfinish, Vector3.zero), powered = Shown(Sactive.Do.pow, Vector3.zero);
		Engine.Step();
		Assert.Equal((false, false, true), (late.activeSelf, end.activeSelf, powered.activeSelf));
	}

	[Fact]
	public void J26_materials()
	{
		new GameObject("GameManager").AddComponent<GameManager>().inlevel = 7;
		Material[] mats = { new Material(), new Material(), new Material() };
		Renderer ByLevel(bool bylvl)
		{
			GameObject go = new GameObject("Wall");
			Renderer r = go.AddComponent<Renderer>();
			matbylvl m = go.AddComponent<matbylvl>();
			m.mat = mats; m.bylvl = bylvl; m.plus = 1;
			return r;
		}
		Renderer wrapped = ByLevel(true), random = ByLevel(false);
		Engine.Step();
		// With inlevel 7, plus 1 and three materials, the level-based pick must be mats[2], which
		// is consistent with (7 + 1) mod 3. The other pick may be any of the three.
		Assert.Same(mats[2], wrapped.material);
		Assert.Contains(random.material, mats);
		var orders = new System.Collections.Generic.HashSet<string>();
		// 300 shuffles of three values must produce all 3! = 6 orders.
		for (int i = 0; i < 300; i++)
		{
			int[] a = { 0, 1, 2 };
			matbylvl.ShuffleArray(a);
			orders.Add(string.Join("", a));
		}
		Assert.Equal(6, orders.Count);
	}

	[Fact]
	public void J27_help_scroll()
	{
		GameObject go = new GameObject("Help");
		RectTransform rec = go.AddComponent<RectTransform>();
		rec.sizeDelta = new Vector2(800, 100);
		rec.position = new Vector3(1, 2, 3);
		go.AddComponent<help_scroll>().rec = rec;
		Engine.Step();
		// One frame must move the rect from x 1 to x 4 and leave y and z unchanged.
		Assert.Equal(new Vector3(4, 2, 3), rec.position);
	}
}
