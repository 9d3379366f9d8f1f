// Played through the host: the art pack's demo menu and its tank demo.
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Drives the demo scene and checks what it draws, logs and moves.
/// </summary>
public class DemoTests : TestBase
{
	[Fact]
	public void DemoMenuButtonLoadsItsScene()
	{
		Boot("demo");
		Assert.Contains("Texture: MenuBackground", GUI.Drawn);
		Assert.Contains("Button: Animations Demo Scene", GUI.Drawn);

		Run("gui Animations Demo Scene");
		Assert.Contains("[sound] play ButtonSound (one shot)", Lines);
		// Opening the demo replaces the root objects: the menu root is gone and the demo manager
		// root is present.
		Assert.DoesNotContain(EngineLoop.Roots, r => r.name == "MainMenu");
		Assert.Contains(EngineLoop.Roots, r => r.name == "DemoManager");
	}

	[Fact]
	public void TankDemoDrivesTheTanksForwardThenBack()
	{
		Boot("demo");
		Run("gui Animations Demo Scene");
		Transform[] tanks = new[] { "Tank 1", "Tank 2", "Tank 3" }.Select(n => Commands.Find(n).transform).ToArray();
		Animation[] tracks = tanks.Select(t => t.Find("tracks").GetComponent<Animation>()).ToArray();

		Wait(5);
		// After five seconds each tank is near z 5, with half a unit of slack either way, and its
		// track animation plays at normal speed.
		Assert.All(tanks, t => Assert.InRange(t.position.z, 4.5f, 5.5f));
		Assert.All(tracks, a => Assert.True(a.isPlaying && a["track_animation"].speed == 1));

		Wait(9);	// past z 12 they turn back
		// By then every tank has turned. One more second moves each back by one unit, checked to
		// one decimal place against tank 3's position, so they move in step. The track animation
		// runs in reverse at speed -1.
		float z = tanks[2].position.z;
		Wait(1);
		Assert.All(tanks, t => Assert.Equal(z - 1, t.position.z, 1));
		Assert.All(tracks, a => Assert.Equal(-1, a["track_animation"].speed));
	}
}
