using Xunit;

public class SmokeTests
{
	[Fact]
	public void GameAssemblyLoads()
	{
		Assert.Equal("Assembly-CSharp", typeof(ActionType).Assembly.GetName().Name);
	}
}
