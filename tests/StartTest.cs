using Xunit;

public class StartTest
{
	// The start on a new device: the title screen built from the served data, then a tap moves on to the caution.
	[Fact]
	public void TitleThenCautionOnANewDevice()
	{
		using (GameRun run = new GameRun())
		{
			run.Start();
			run.WaitFor("button ShowAgreement");
			run.Do("wait 100");
			run.Do("tap CollisionBox");
			run.WaitFor("button ClickedOKBtn");
		}
	}
}
