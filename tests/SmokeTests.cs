using Xunit;

public class SmokeTests
{
	[Fact]
	public void FlowChartTypeExists()
	{
		Assert.Equal("MindFusion.Diagramming.Compact.FlowChart", typeof(MindFusion.Diagramming.Compact.FlowChart).FullName);
	}
}
