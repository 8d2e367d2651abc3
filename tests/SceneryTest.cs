/*
 * Steps the menu frame by frame and checks that the animated figures stay within their ranges and
 * that the Music toggle swaps which of its two images is shown. It then checks that, after Play,
 * the scenery keeps moving within small ranges and that clicking a spot scales a panel up to full
 * size.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class SceneryTest : WorldTest
{
	[Fact]
	public void FiguresMoveWithinTheirRangesAndTogglesShowTheirState()
	{
		Start();
		var hedgehog = Find("Hedgehog").GetComponent<Animator>();
		var states = new List<string> { hedgehog.state };
		var head = new HashSet<float>();
		float shake = 0;
		// Stops after 1800 frames, or sooner once five hedgehog states, two distinct head angles
		// and a Play shake of at least 0.5 degrees have been seen.
		for (int frame = 0; frame < 1800 && (states.Count < 5 || head.Count < 2 || shake < 0.5f); frame++)
		{
			Host.Step();
			// Only changes are recorded, so states holds the order in which distinct states follow
			// each other.
			if (hedgehog.state != states[states.Count - 1])
				states.Add(hedgehog.state);
			head.Add(Find("SquirrelHead").transform.localEulerAngles.z);
			shake = Math.Max(shake, Math.Abs(Find("Play").transform.localEulerAngles.z));
		}
		Assert.Equal(new[] { "Idle", "Muzzle", "Blink", "Idle", "Muzzle" }, states.Take(5));
		Assert.True(head.Count > 1);
		Assert.All(head, z => Assert.InRange(z, -15, 15));
		Assert.InRange(shake, 0.5f, 10);

		Assert.True(Find("Music on").GetComponent<Image>().enabled);
		Assert.False(Find("Music off").GetComponent<Image>().enabled);
		Run("toggle Music");
		Assert.False(Find("Music on").GetComponent<Image>().enabled);
		Assert.True(Find("Music off").GetComponent<Image>().enabled);

		Run("press Play", "wait 0.5");
		var flag = Find("Flag").transform;
		var bush = Find("Bush").transform;
		var cloud = Find("Cloud").transform;
		var seen = new List<float>[] { new List<float>(), new List<float>(), new List<float>() };
		for (int frame = 0; frame < 180; frame++)
		{
			Host.Step();
			Assert.InRange(flag.localEulerAngles.z, -5, 5);
			Assert.InRange(bush.localEulerAngles.z, -5, 5);
			seen[0].Add(flag.localEulerAngles.z);
			seen[1].Add(bush.localPosition.x);
			seen[2].Add(cloud.localPosition.y);
		}
		// Every track must move by 0.01 to 10, and the bush's x and the cloud's y by no more than
		// 0.2.
		Assert.All(seen, values => Assert.InRange(values.Max() - values.Min(), 0.01f, 10));
		Assert.InRange(seen[1].Max() - seen[1].Min(), 0.01f, 0.2f);
		Assert.InRange(seen[2].Max() - seen[2].Min(), 0.01f, 0.2f);

		ClickOn("Spot1");
		var pop = Find("Close").transform;
		// Right after the click the panel is still under a fifth of its size, and half a second
		// later its scale is 1 to three decimals.
		Assert.True(pop.localScale.x < 0.2f);
		Run("wait 0.5");
		Assert.Equal(1, pop.localScale.x, 3);
	}
}
