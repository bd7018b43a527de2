using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

// Every test that drives EngineHost shares its global state: none run in parallel.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// A fresh client for each test: the engine's objects and the client's process-wide singletons (WebApi keeps the
// request in flight and the loaded tables; Config keeps the hosts; AssetBundleManager and AssetLoader the bundles
// and the downloads in flight; HomeBadgeNotificateManager the badges), as a new start of the app would have them.
static class ClientState
{
	public static string Reset(string name)
	{
		EngineHost.Reset();
		typeof(WebApi).GetField("instance_", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
		typeof(Singleton<Config>).GetField("instance_", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
		typeof(AssetBundleManager).GetField("m_instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
		typeof(AssetLoader).GetField("instance_", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
		typeof(HomeBadgeNotificateManager).GetField("m_instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
		string dataPath = Path.Combine(Path.GetTempPath(), name + "-" + Guid.NewGuid().ToString("N"));
		EngineHost.DataPath = dataPath;
		return dataPath;
	}
}
