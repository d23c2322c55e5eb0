using Xunit;

public class StartTest
{
	// The start on a new device: the attention splash moves on to the title, built from the served data (the active
	// T_TITLE_BANNER row's banner, its showing counted by TITLE_BANNER_DISP; the server type of NetConfig; the device
	// change offered while not logged in); a tap moves on to the caution, then the terms in the web view.
	[Fact]
	public void TitleThenCautionAndTermsOnANewDevice()
	{
		using (GameRun run = new GameRun())
		{
			run.Start();
			string screen = run.WaitFor("button ShowAgreement");
			Assert.Contains("sprite ClickTitleBanner kt_banner_01", screen);
			Assert.Contains("label Label \"Sandbox1\"", screen);
			Assert.Contains("button ChangeKinds", screen);
			Assert.Equal(1, run.Server.BannerShown[1]);
			run.Do("wait 100");
			run.Do("tap CollisionBox");
			run.WaitFor("label Label \"This game uses the network.\"");
			LoginTest.Tap(run, "ClickedOKBtn");
			screen = run.WaitFor("button PushBack");
			Assert.Contains("webview http://127.0.0.1:" + run.Server.Port + "/html/2_etc/0_agreement/index.html visible", screen);
		}
	}
}
