using Xunit;

public class SmokeTests
{
	[Fact]
	public void SeaSceneStartsANewGameWithAShip()
	{
		TestGame.New("sea");
		Assert.True(Player.GetGold() > 0);
		Assert.Contains(Player.manifest, m => m != null && m.IsShip());
	}
}
