using UnityEngine;
using Xunit;

public class StartTests : GameTest
{
	[Fact]
	public void FirstStartShowsTitlesThenMainMenuWithDotsAndPowers()
	{
		Assert.Equal(GameController.GameState.titlesDORBENO, gc.GetState());
		ToMainMenu();
		Assert.Empty(Errors());
	}
}
