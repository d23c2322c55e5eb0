using StandInServer;
using Xunit;

public class TransferTest
{
	// Other menu row 8: the account registered (ACCOUNT); then, at the title of another device not logged in, the
	// device change (CHANGE) moves it there, and the game started again on that device logs in (LOGIN) as its player.
	[Fact]
	public void AccountMovesToAnotherDevice()
	{
		using (GameRun run = new GameRun())
		{
			Player me = run.StartAsPlayer();
			int mitama = me.Mitama.Count;
			string oldDevice = me.Uuid;
			OpenRegistration(run);
			Fill(run, "fox@example.com", "abc123", "abc123");
			FriendTest.Tap(run, "ShowList");
			FriendTest.Tap(run, "PushList_1");
			run.Do("type Input#4 Kyoto");
			FriendTest.Tap(run, "PushCode");
			run.WaitFor("Your account was registered.");
			Assert.Equal("fox@example.com", me.SecretCode);
			Assert.Equal("abc123", me.Password);
			Assert.Equal((byte)1, me.QuestionType);
			Assert.Equal("Kyoto", me.Answer);
			FriendTest.Tap(run, "ClickedOtherMenuConfirmBtn");
			run.WaitFor("label Label \"fox@example.com\"");

			using (GameRun other = new GameRun(run))
			{
				other.Start();
				other.WaitFor("button ChangeKinds");
				FriendTest.Tap(other, "ChangeKinds");
				other.WaitFor("The data on this device will be replaced.");
				other.Do("type Input#1 fox@example.com");
				other.Do("type Input#2 abc123");
				FriendTest.Tap(other, "PushCode");
				other.WaitFor("The account was moved to this device.");
				Player moved = other.Server.State.PlayerByUuid(me.Uuid);
				Assert.Same(me, moved);
				Assert.NotEqual(oldDevice, me.Uuid);
				Assert.Null(run.Server.State.PlayerByUuid(oldDevice));
				Assert.Equal(mitama, me.Mitama.Count);

				other.Start();
				other.WaitFor("touch CollisionBox");
				other.Do("wait 100");
				Assert.DoesNotContain("button ChangeKinds", other.Do("show"));
				FriendTest.Tap(other, "CollisionBox");
				other.WaitFor("button PushBack");
				FriendTest.Tap(other, "PushBack");
				string screen = other.WaitFor("button MenuButton");
				Assert.Contains("label Label \"Tester\"", screen);
				Assert.Contains("sprite Sprite mtm_s_00088", screen);
			}
		}
	}

	// The registration's own checks (a password under 6 characters, two passwords that differ, no question, no
	// answer), then an ID another player holds (server 38): nothing is registered.
	[Fact]
	public void RegistrationMistakes()
	{
		using (GameRun run = new GameRun())
		{
			Player me = run.StartAsPlayer();
			run.Server.State.Players[1001].SecretCode = "fox@example.com";
			OpenRegistration(run);
			Fill(run, "fox@example.com", "abc12", "abc12");
			Refused(run, "A password needs 6 or more letters or digits.");
			Fill(run, "fox@example.com", "abc123", "abc124");
			Refused(run, "The two passwords do not match.");
			Fill(run, "fox@example.com", "abc123", "abc123");
			Refused(run, "Please choose a secret question.");
			FriendTest.Tap(run, "ShowList");
			FriendTest.Tap(run, "PushList_0");
			Refused(run, "Please enter an answer.");
			run.Do("type Input#4 Kyoto");
			FriendTest.Tap(run, "PushCode");
			run.WaitFor("That ID is already in use.");
			Assert.Equal("", me.SecretCode);
		}
	}

	// A registered account (ID, password and question on the server, read at login): the inquiry link (OpenURL) names
	// the player; the password change refuses a wrong current password (PASSWORD's refusal), then takes the right
	// one; the question change (QUESTION).
	[Fact]
	public void PasswordAndQuestionChange()
	{
		using (GameRun run = new GameRun())
		{
			Player me = run.StartAsPlayer();
			me.SecretCode = "fox@example.com";
			me.Password = "abc123";
			run.LogIn();
			OpenAccount(run);
			run.WaitFor("label Label \"fox@example.com\"");
			Assert.Contains("&d_userid=" + me.Id + "&d_username=Tester", run.Do("tap 3"));
			FriendTest.Tap(run, "1");
			run.WaitFor("Change your password.");
			run.Do("type Input#1 wrong12");
			run.Do("type Input#2 newpass1");
			run.Do("type Input#3 newpass1");
			FriendTest.Tap(run, "PushCode");
			run.WaitFor("The password is not correct.");
			Assert.Equal("abc123", me.Password);
			FriendTest.Tap(run, "ClickedOtherMenuConfirmBtn");
			run.Do("type Input#1 abc123");
			FriendTest.Tap(run, "PushCode");
			run.WaitFor("Your password was changed.");
			Assert.Equal("newpass1", me.Password);
			FriendTest.Tap(run, "ClickedOtherMenuConfirmBtn");
			FriendTest.Tap(run, "BackBtn");

			FriendTest.Tap(run, "2");
			run.WaitFor("Change your secret question.");
			FriendTest.Tap(run, "ShowList");
			FriendTest.Tap(run, "PushList_3");
			run.Do("type Input Carpe diem");
			FriendTest.Tap(run, "PushCode");
			run.WaitFor("Your secret question was changed.");
			Assert.Equal((byte)3, me.QuestionType);
			Assert.Equal("Carpe diem", me.Answer);
		}
	}

	static void OpenAccount(GameRun run)
	{
		run.WaitFor("button MenuButton");
		FriendTest.Tap(run, "MenuButton");
		run.WaitFor("touch 8");
		FriendTest.Tap(run, "8");
		run.WaitFor("button 3");
	}

	static void OpenRegistration(GameRun run)
	{
		OpenAccount(run);
		FriendTest.Tap(run, "0");
		run.WaitFor("button PushCode");
	}

	static void Fill(GameRun run, string id, string password, string again)
	{
		run.Do("type Input#1 " + id);
		run.Do("type Input#2 " + password);
		run.Do("type Input#3 " + again);
	}

	// The check's own message, then its dialog closed.
	static void Refused(GameRun run, string message)
	{
		FriendTest.Tap(run, "PushCode");
		run.WaitFor(message);
		FriendTest.Tap(run, "ClickedOtherMenuConfirmBtn");
	}
}
