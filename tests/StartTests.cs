using Xunit;

public class StartTests
{
	[Fact]
	public void TheStartShowsTheLobby()
	{
		HostRun host = new HostRun();
		string shown = host.Run("show");
		Assert.Contains("lobby", shown);
	}
}
