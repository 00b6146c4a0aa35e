using System;
using System.IO;
using UnityEngine;
using Xunit;

// The engine is global state: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Boots the engine as the host does, with a fresh data folder, and loads a scene.</summary>
public static class Play
{
	public static void Scene(string name)
	{
		Host.Boot(Path.Combine(Path.GetTempPath(), "drift-tests", Guid.NewGuid().ToString("N")));
		Engine.LoadScene(name);
	}
}
