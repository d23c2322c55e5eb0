using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;
using LitJson;
using StandInServer;
using Xunit;

public class FriendTest
{
	// Other menu, Friends: a request found by search (which shows when that player last played) and permitted by the
	// other player (the seed player 1001, through the server's own handler), the seeded request of 1003 accepted on
	// the approval screen; in the list a favourite (the new friend is read once) and a removal, both still so when the
	// list is fetched again.
	[Fact]
	public void RequestPermitFavouriteRemove()
	{
		using (GameRun run = new GameRun())
		{
			StringWriter log = new StringWriter();
			run.Server.Log = log;
			Player me = run.StartAsPlayer();
			Player tenko = run.Server.State.Players[1001], sakuya = run.Server.State.Players[1003];
			tenko.LastLogin = System.DateTime.Now.AddMinutes(-3);
			OpenFriends(run);

			Tap(run, "1");
			run.WaitFor("label Label \"Enter a player ID\"");
			run.Do("type Input 1001");
			Tap(run, "PushCode");
			Assert.Contains("label Label \"Played 3 minutes ago\"", run.WaitFor("Send a friend request to this player?"));
			Tap(run, "YesButton");
			run.WaitFor("Friend request sent.");
			Assert.True(tenko.RequestsIn.ContainsKey(me.Id));
			Assert.Contains("\"m_result\":0", Act(run.Server, 1001, Proto.PROTO_FRIEND_PERMIT, new S_SEND_FRIEND_PERMIT_DATA { m_player_id = me.Id }));
			Assert.True(me.Friends.ContainsKey(1001) && tenko.Friends.ContainsKey(me.Id));
			Tap(run, "ClickedOKBtn");
			Tap(run, "BackBtn");

			run.WaitFor("label Label \"Requests\"");
			Tap(run, "2");
			run.WaitFor("button ApprovalButton_0");
			Tap(run, "ApprovalButton_0");
			run.WaitFor("Accept this friend request?");
			Tap(run, "YesButton");
			run.WaitFor("Friends 2 / 10");
			Assert.True(me.Friends.ContainsKey(1003) && sakuya.Friends.ContainsKey(me.Id) && me.RequestsIn.Count == 0);
			Tap(run, "BackBtn");

			run.WaitFor("label Label \"Friend list\"");
			Tap(run, "0");
			run.WaitFor("label Label \"Tenko\"");
			Tap(run, "Tenko");
			run.WaitFor("button Favorite");
			Tap(run, "Favorite");
			run.Do("wait 30");
			Assert.True(me.Friends[1001].Favorite);
			Tap(run, "Tenko");
			Assert.Contains("label Label \"Unfavorite\"", run.WaitFor("button Favorite"));
			Assert.Single(Regex.Matches(log.ToString(), "PROTO_PRIEND_READ"));
			Tap(run, "BackBtn");
			run.Do("wait 30");
			Tap(run, "Sakuya");
			run.WaitFor("button DeleteFriend");
			Tap(run, "DeleteFriend");
			run.WaitFor("Remove this friend?");
			Tap(run, "YesButton");
			run.WaitFor("Friends 1 / 10");
			Assert.False(me.Friends.ContainsKey(1003) || sakuya.Friends.ContainsKey(me.Id));

			Tap(run, "BackBtn");
			run.Do("wait 30");
			Tap(run, "0");
			string list = run.WaitFor("label Label \"Tenko\"");
			Assert.Contains("com_icon_favorite", list);
			Assert.DoesNotContain("Sakuya", list);
		}
	}

	// Search: an empty ID, one's own ID, an ID the server doesn't know (its result 5); a request put off (No), then
	// one that meets a request already sent (the server's result 20), and the player found again as already asked.
	[Fact]
	public void SearchAndRequestMistakes()
	{
		using (GameRun run = new GameRun())
		{
			Player me = run.StartAsPlayer();
			OpenFriends(run);
			Tap(run, "1");
			run.WaitFor("button PushCode");
			Tap(run, "PushCode");
			run.WaitFor("Please enter a valid player ID.");
			Tap(run, "ClickedOKBtn");
			run.Do("type Input " + me.Id);
			Tap(run, "PushCode");
			run.WaitFor("You cannot search for that ID.");
			Tap(run, "ClickedOKBtn");
			run.Do("type Input 4242");
			Tap(run, "PushCode");
			run.WaitFor("Please enter a valid player ID.");
			Tap(run, "ClickedOKBtn");

			run.Do("type Input 1002");
			Tap(run, "PushCode");
			run.WaitFor("Send a friend request to this player?");
			Tap(run, "NoButton");
			Tap(run, "PushCode");
			run.WaitFor("Send a friend request to this player?");
			run.Server.State.Players[1002].RequestsIn[me.Id] = System.DateTime.Now;
			Tap(run, "YesButton");
			run.WaitFor("You already sent a request to this player.");
			Tap(run, "ClickedOKBtn");
			Tap(run, "PushCode");
			run.WaitFor("Your request to this player is waiting for an answer.");
		}
	}

	// The limit row shows from FRIEND_LV_MAX (30) slots; Yes spends USE_HOUGYOKU_FRIEND_UP (5) Hougyoku for
	// FRIEND_UP_BY_HOUGYOKU (5) slots (FRIEND_LIMIT).
	[Fact]
	public void LimitRowAddsSlots()
	{
		using (GameRun run = new GameRun())
		{
			Player me = run.StartAsPlayer();
			me.FriendLimit = 30;
			run.LogIn();
			OpenFriends(run);
			run.WaitFor("label Label \"Friend slots\"");
			Tap(run, "3");
			run.WaitFor("(Limit 30, Hougyoku 10)");
			Tap(run, "YesButton");
			run.Do("wait 30");
			Assert.Equal(35, me.FriendLimit);
			Assert.Equal(5u, me.Hougyoku);
			Tap(run, "3");
			run.WaitFor("(Limit 35, Hougyoku 5)");
		}
	}

	// A tap once the screen has settled (input is off while a window opens or closes); it must reach something.
	internal static void Tap(GameRun run, string name)
	{
		run.Do("wait 10");
		Assert.Equal("", run.Do("tap " + name).Trim());
	}

	// The main menu's OTHER, then its row 1.
	static void OpenFriends(GameRun run)
	{
		run.WaitFor("button MenuButton");
		Tap(run, "MenuButton");
		run.WaitFor("label Label \"Friends\"");
		Tap(run, "1");
		run.WaitFor("label Label \"Find friends\"");
	}

	// A seed player's own request, through the server's handler, as that player's device sends it.
	static string Act(GameServer server, uint playerId, Proto proto, object request)
	{
		string sid = playerId.ToString("d8") + new string('0', 32);
		server.State.Sessions[sid] = new Session { Sid = sid, PlayerId = playerId };
		string param = Crypto.EncryptParam(JsonMapper.ToJson(request), server.Key, sid.Substring(sid.Length - 32));
		return server.Answer(new Dictionary<string, string> { { "proto", ((int)proto).ToString() }, { "param", param }, { "sid", sid } });
	}
}
