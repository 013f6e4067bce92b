using Xunit;

public class MainFlowTests : PlayerTest
{
	[Fact]
	public void StartUpFetchesTheCatalogueAndShowsTheContinueButton ()
	{
		Assert.Contains ("[1] InitCanvas/notificationButton", Start ());
		Assert.Contains ("== MainMenu ==", Run ("click notificationButton"));
	}
}
