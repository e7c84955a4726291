using Xunit;

namespace talveren.Tests
{
	public class StartTests
	{
		[Fact]
		public void ToolbarIsAddedToTheExplorerAtStart()
		{
			var bars = Outlook.Host.Explorer.CommandBars;
			Assert.NotNull(bars["talveren Outlook-PlugIn"]);
		}
	}
}
