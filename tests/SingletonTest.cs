/*
 * Tests Singleton<T> through nested subclasses. A second instance destroys itself, and a
 * Persistent instance outlives a scene load while an ordinary one does not. A class marked with a
 * Prefab attribute gets an Instance that carries the prefab's field value but is not the scene
 * object itself.
 */
using Lib.Singleton;
using UnityEngine;
using Xunit;

public class SingletonTest : WorldTest
{
	class Probe : Singleton<Probe> { }

	class Kept : Singleton<Kept> { }

	[Prefab("ProbePrefab")]
	class FromPrefab : Singleton<FromPrefab>
	{
		public int mark;
	}

	[Fact]
	public void DuplicateDestroysItselfAndInstanceStaysTheFirst()
	{
		var first = new GameObject("first").AddComponent<Probe>();
		var second = new GameObject("second").AddComponent<Probe>();
		Assert.Same(first, Probe.Instance);
		// The == comparison uses Unity's overloaded equality, which is true for a destroyed
		// component.
		Assert.True(second == null);
		Assert.DoesNotContain(Host.Objects, go => go.name == "second");
	}

	[Fact]
	public void PersistentOneSurvivesASceneLoadAndOtherDoesNot()
	{
		Host.Scenes["A"] = () =>
		{
			new GameObject("kept").AddComponent<Kept>().Persistent = true;
			new GameObject("probe").AddComponent<Probe>();
		};
		Host.Scenes["B"] = () => { };
		Host.Load("A");
		var kept = Kept.Instance;
		var probe = Probe.Instance;
		Host.Load("B");
		Assert.Same(kept, Kept.Instance);
		Assert.True(probe == null);
		Assert.NotSame(probe, Probe.Instance);
	}

	[Fact]
	public void MarkedClassIsMadeFromItsPrefab()
	{
		GameObject prefab = null;
		Host.Scenes["A"] = () =>
		{
			prefab = new GameObject("ProbePrefab");
			prefab.AddComponent<FromPrefab>().mark = 7;
			Host.Resources["ProbePrefab"] = Host.Prefab(prefab);
		};
		Host.Load("A");
		Assert.Equal(7, FromPrefab.Instance.mark);
		// Instance must carry the prefab's mark while living on a different object than the one
		// built in scene A.
		Assert.NotSame(prefab, FromPrefab.Instance.gameObject);
	}
}
