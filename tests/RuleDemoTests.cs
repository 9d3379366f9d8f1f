// Rules of the art pack's tank demo (DemoManager, TankControls): the tanks turn back at z 12 and forward at z -3,
// with the tracks and every wheel running the way the tanks move.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class RuleDemoTests : TestBase
{
	[Fact]
	public void TheDemoTanksReverseAtTwelveAndMinusThree()
	{
		Boot("demo");
		Run("gui Animations Demo Scene");
		Transform[] tanks = new[] { 1, 2, 3 }.Select(i => Commands.Find("Tank " + i).transform).ToArray();
		Animation[] wheels = GameObject.FindGameObjectsWithTag("wheel").Select(w => w.GetComponent<Animation>()).ToArray();
		Assert.Equal(6, wheels.Length);
		var z = new List<float>();
		for (int frame = 0; frame < 30 * 30; frame++)
		{
			float[] speeds = tanks.Select(t => t.Find("tracks").GetComponent<Animation>()["track_animation"].speed)
				.Concat(wheels.Select(w => w["wheel_rotation_animation"].speed)).Distinct().ToArray();
			float before = tanks[2].position.z;
			z.Add(before);
			EngineLoop.Frame();
			Assert.All(tanks, t => Assert.Equal(tanks[2].position.z, t.position.z, 4));
			// what the tracks showed at the end of a frame is the way the tanks move in the next
			Assert.Equal(new[] { tanks[2].position.z > before ? 1f : -1f }, speeds);
		}
		Assert.InRange(z.Max(), 12f, 12.04f);
		Assert.InRange(z.Min(), -3.04f, -3f);
		Assert.True(z.Last() > z.Min() + 1, "forward again after -3");
	}
}
