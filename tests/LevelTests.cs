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
		Engine.Run(0.3f);
		Assert.Equal("Perso", level.player.name);
		Assert.Equal(5, level.scriptplayer.life);
		Assert.Same(level.player.transform, level.cam.GetComponent<AutoCam>().m_Target);
		Assert.InRange(level.score, 7777 - 10, 8747);
		Assert.Equal(1, AndroidAdMobController.instance.interstitialRequests);
		float end = level.objend.transform.position.magnitude;
		Assert.InRange(end, 2500, 3500);
		int before = level.score;
		Engine.Run(2);
		Assert.InRange(before - level.score, 20, 80);
		Basic_anim[] bots = GameObject.FindGameObjectsWithTag("Player").Select(g => g.GetComponent<Basic_anim>()).Where(b => b.bot).ToArray();
		Assert.Equal(2, bots.Length);
		Assert.All(bots, b => Assert.Same(level.player, b.Target));
		Assert.Same(level.player, level.iam);
	}
}
