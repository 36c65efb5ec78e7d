/*
 * Checks the opening: a new run shows one logo, the next after 3.5 seconds, and clicking loads the
 * main menu.
 */
using Xunit;

public class StartTests
{
	[Fact]
	public void TheGameOpensOnTheLogosThenTheMainMenu()
	{
		using (Play play = new Play())
		{
			Assert.Equal("publisher_logo", play.TopName);
			play.Wait(3.5f);
			Assert.Equal("shaman_logo", play.TopName);
			play.Click("m_logo");
			// Only checks that the scene is loaded, not that it is the top screen.
			Assert.Contains("main_menu", UnityEngine.StandIn.LoadedScenes());
		}
	}
}
