using UnityEngine;
using Xunit;

public class MenuTests : GameTest
{
	[Fact]
	public void MainMenuShowsItsControlsAndContinueIsDisabledOnANewProfile()
	{
		Load("MainMenu");
		string show = Show();
		Assert.Contains("scene: MainMenu", show);
		Assert.Contains("<NewGame>", show);
		Assert.Contains("<Continue> (disabled)", show);
		Assert.DoesNotContain("ConfirmationWindow", show);
	}
}
