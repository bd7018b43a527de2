using System;
using UnityEngine;
using Xunit;

// Home (HomeStartManager and the scene table's Home row), reached as a new player reaches it.
public class HomeTests : IDisposable
{
	private readonly GameRun game = new GameRun("HomeTests");

	public void Dispose() { game.Dispose(); }

	[Fact]
	public void ANewPlayerWhoSkipsTheTutorialReachesHome()
	{
		game.ToHome();
		Assert.Equal("Home", game.Scene);
		Assert.True(GameData.IsTutorialEnd());
	}
}
