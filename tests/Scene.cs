using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts on an empty scene at time 0 with a fixed seed.</summary>
public abstract class Scene
{
	protected Scene()
	{
		Engine.Reset();
		Random.InitState(7);
	}
}
