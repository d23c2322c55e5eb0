using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using StandInServer;
using Xunit;

// The mitama scene (main menu MITAMA): list, information, lock and new mark; formation; strengthen; evolution; selling;
// dictionary and box extension. Each test makes a returning player, gives it what the case needs on the server, logs the
// device in again (the game reads the box at PLAYER) and opens the mitama menu.
public class MitamaTest
{
	// Formation: the leader's details (MITAMA_READ clears its new mark), the lock (MITAMA_FAVORITE) kept by the server and
	// marked in the list, the list sorted by stamina ascending, and that order kept (PlayerPrefs) after a restart.
	[Fact]
	public void ListInformationLockAndSort()
	{
		using (GameRun run = new GameRun())
		{
			Player p = Enter(run, q => { Give(run, q, 19, 1); Give(run, q, 10, 2); });
			Mitama leader = p.Mitama[0];
			Tap(run, "MitamaCmd_0", 100);
			Assert.True(leader.New);
			string info = Tap(run, "0", 60);
			Assert.False(leader.New);
			Assert.Contains("label Label \"Kaguya\"", info);
			Assert.Contains("label Label \"" + leader.Stamina + "\"", info);
			Assert.Contains("label Label \"" + leader.Attack + "\"", info);
			Assert.Contains("label Label \"Tamafuri: " + run.Server.Master.T("T_SKILL").Str(1, 1) + "\"", info);
			Tap(run, "PushMitamaInfoRegisterButton", 60);
			Assert.True(leader.Favorite);

			string list = Tap(run, "PushSelectChangeFormationButton", 100);
			Assert.Contains("sprite Sprite com_icon_favorite", list);
			Tap(run, "PushFormationSortButton", 60);
			Tap(run, "sortButton3");
			Tap(run, "Ascending");
			list = Tap(run, "PushXButton", 60);
			string[] byStamina = p.Mitama.OrderBy(m => m.Stamina).Select(m => Still(m.Id)).ToArray();
			Assert.Equal(byStamina, ListStills(list));

			run.LogIn();
			OpenMenu(run);
			Tap(run, "MitamaCmd_0", 100);
			list = Tap(run, "PushSelectChangeFormationButton", 100);
			Assert.Contains("label Label \"Stamina\"", list);
			Assert.Equal(byStamina, ListStills(list));
		}
	}

	// A new deck 0 (DECK_UPDATE) as the server keeps it, and the next sortie (START_BATTLE) takes it.
	[Fact]
	public void FormationIsKeptAndUsedBySortie()
	{
		using (GameRun run = new GameRun())
		{
			Mitama a = null, b = null;
			Player p = Enter(run, q => { a = Give(run, q, 1, 1); b = Give(run, q, 10, 2); });
			Tap(run, "MitamaCmd_0", 100);
			Tap(run, "PushSelectChangeFormationButton", 100);
			Tap(run, "Lv2");
			string screen = Tap(run, "Lv3");
			Assert.Contains("label Label \"14/20\"", screen);
			Tap(run, "DecisionButton", 60);
			Assert.Equal(p.Mitama[0].Uid, p.Decks[0][0]);
			Assert.Equal(new[] { a.Uid, b.Uid, (ushort)0 }, p.Decks[0].Skip(1).OrderBy(u => u == 0).ThenBy(u => u).ToArray());
			ushort[] deck = p.Decks[0].Take(3).ToArray();

			Tap(run, "QuestButton", 100);
			run.WaitFor("button 1000");
			Tap(run, "1", 60);
			Tap(run, "ClickedOKBtn");
			Tap(run, "Village Gate", 60);
			Tap(run, "Stray Spirits", 60);
			run.WaitFor("label Label \"Tenko\"");
			Tap(run, "Tenko", 60);
			run.WaitFor("button ClickedSallyButton");
			Tap(run, "ClickedSallyButton", 60);
			Assert.NotNull(p.Battle);
			Assert.Equal(0, p.Battle.DeckId);
			Assert.Equal(deck, p.Battle.MemberUids.Take(3).ToArray());
		}
	}

	// A deck over the cost limit sends the player from the area to the formation, where deciding it is refused
	// (MITAMA_HENSEI_ERR_COSTOVER); a deck without a leader is refused too (MITAMA_HENSEI_ERR_NO_SYUKON). The server's
	// deck stays as it was.
	[Fact]
	public void FormationRefusesCostOverAndNoLeader()
	{
		using (GameRun run = new GameRun())
		{
			Player p = run.StartAsPlayer();
			Mitama a = Give(run, p, 19, 1), b = Give(run, p, 10, 2);
			p.Decks[0][1] = a.Uid;
			p.Decks[0][2] = b.Uid;
			ushort[] before = p.Decks[0].ToArray();
			run.LogIn();
			run.WaitFor("label Label \"Your deck is over the cost limit.\"");
			Tap(run, "ClickedOKBtn", 100);
			run.WaitFor("button PushSelectChangeFormationButton");
			Tap(run, "PushSelectChangeFormationButton", 100);
			Assert.Contains("label Label \"The deck is over the cost limit.\"", Tap(run, "DecisionButton"));
			Tap(run, "ClickedOKBtn");
			Tap(run, "PushAllDetach");
			Assert.Contains("label Label \"Every deck needs a leader.\"", Tap(run, "DecisionButton"));
			Assert.Equal(before, p.Decks[0]);
		}
	}

	// Strengthen (COLLABO): a base and two materials; the haku shown is paid, the materials are gone, and the base's
	// level and experience on the screen are the server's.
	[Fact]
	public void StrengthenRaisesTheBase()
	{
		using (GameRun run = new GameRun())
		{
			Mitama b = null;
			Player p = Enter(run, q => { b = Give(run, q, 7, 3); Give(run, q, 1, 1); Give(run, q, 2, 4); });
			Tap(run, "MitamaCmd_1", 100);
			Tap(run, "Lv4");
			Tap(run, "Lv2");
			string screen = Tap(run, "Lv5");
			uint cost = (uint)run.Server.Master.CollaboHaku(b, 2);
			Assert.Contains("label Label \"" + cost + "\"", screen);
			uint expected = run.Server.Master.CollaboExperience(b, p.Mitama.Where(m => m.Id == 1 || m.Id == 2));
			Assert.Contains("label Label \"" + expected + "\"", screen);
			Tap(run, "DesitionMaterials", 200);
			Assert.Equal(3000 - cost, p.Haku);
			Assert.Equal(new ushort[] { 88, 7 }, p.Mitama.Select(m => m.Id).ToArray());
			Assert.True(b.Experience >= 120 + expected);

			Tap(run, "CollisionBox", 60);
			screen = Tap(run, "CollisionBox", 60);
			Assert.Contains("label Label \"Lv" + (b.Level + 1) + "\"", screen);
			Assert.Contains("label Label \"" + p.Haku + "\"", screen);
			Assert.Contains("label Label \"2/50\"", screen);
		}
	}

	// Strengthen refused on the game's side: no base (MITAMA_KYOUKA_ERR_NO_BASE), no material (MITAMA_KYOUKA_ERR_NO_SOZAI),
	// too little haku (MITAMA_KYOUKA_ERR_NO_HAKU); a rare material asks first (MITAMA_KYOUKA_ERR_RARE_YN) and No sends nothing.
	[Fact]
	public void StrengthenChecksMaterialsAndHaku()
	{
		using (GameRun run = new GameRun())
		{
			Player p = Enter(run, q => { Give(run, q, 7, 3); Give(run, q, 13, 1); Give(run, q, 1, 4); q.Haku = 500; });
			Tap(run, "MitamaCmd_1", 100);
			Assert.Contains("label Label \"Choose a base mitama.\"", Tap(run, "DesitionMaterials"));
			Tap(run, "ClickedOKBtn");
			Tap(run, "Lv4");
			Assert.Contains("label Label \"Choose at least one material.\"", Tap(run, "DesitionMaterials"));
			Tap(run, "ClickedOKBtn");
			Tap(run, "Lv2");
			Assert.Contains("A rare mitama is among the materials.", Tap(run, "DesitionMaterials"));
			Tap(run, "NoButton");
			Tap(run, "Lv5");
			Assert.Contains("label Label \"Not enough Haku to strengthen.\"", Tap(run, "DesitionMaterials"));
			Assert.Equal(4, p.Mitama.Count);
			Assert.Equal(500u, p.Haku);
		}
	}

	// Evolution (EVOLUTION): a max-level base with its three materials becomes its evolution; materials and haku are
	// gone on the server, and the evolved mitama shows.
	[Fact]
	public void EvolutionMakesTheEvolvedMitama()
	{
		using (GameRun run = new GameRun())
		{
			Mitama b = null;
			Player p = Enter(run, q => { b = Give(run, q, 4, 15); Give(run, q, 1); Give(run, q, 2); Give(run, q, 3); });
			int haku = run.Server.Master.EvolutionHaku(4);
			Tap(run, "MitamaCmd_2", 100);
			Assert.Contains("label Label \"" + haku + "\"", Tap(run, "LvMAX"));
			Tap(run, "PushEvolutionButton", 100);
			Assert.Equal(30, b.Id);
			Assert.Equal(new ushort[] { 88, 30 }, p.Mitama.Select(m => m.Id).ToArray());
			Assert.Equal(3000u - (uint)haku, p.Haku);
			Tap(run, "CollisionBox", 60);
			string screen = Tap(run, "CollisionBox", 60);
			Assert.Contains("label Label \"Reed Pathfinder\"", screen);
			Assert.Contains("sprite Button " + Still(30), screen);
		}
	}

	// Evolution refused on the game's side (MITAMA_SINKA_ERR_*): a base below its max level; the starter (max level)
	// with one of its two materials missing; that material put in a deck and locked through the game (DECK_UPDATE,
	// MITAMA_FAVORITE), then taken out of the deck again.
	[Fact]
	public void EvolutionChecksBaseAndMaterials()
	{
		using (GameRun run = new GameRun())
		{
			Player p = Enter(run, q => {
				Mitama s = q.Mitama[0];
				s.Level = (byte)run.Server.Master.LevelMax(s.Id);
				s.Experience = run.Server.Master.MitamaExpCap(s.Id);
				Give(run, q, 4, 14);
				Give(run, q, 1, 1);
			});
			Tap(run, "MitamaCmd_2", 100);
			Tap(run, "Lv15");
			Assert.Contains("label Label \"The base must be at its max level to evolve.\"", Tap(run, "PushEvolutionButton"));
			Tap(run, "ClickedOKBtn");
			Tap(run, "LvMAX");
			Assert.Contains("label Label \"Some evolution materials are missing.\"", Tap(run, "PushEvolutionButton"));
			Tap(run, "ClickedOKBtn");
			Tap(run, "PushReturnButton", 100);

			Tap(run, "MitamaCmd_0", 100);
			Tap(run, "6", 60);
			Tap(run, "PushSelectChangeFormationButton", 100);
			Tap(run, "Lv2");
			Tap(run, "DecisionButton", 60);
			Tap(run, "1", 60);
			Tap(run, "PushMitamaInfoRegisterButton", 60);
			Assert.True(p.Mitama[2].Favorite);
			Tap(run, "PushBackButton", 100);
			Tap(run, "MitamaCmd_2", 100);
			Tap(run, "LvMAX");
			Assert.Contains("label Label \"A mitama in a deck cannot be used as material.\"", Tap(run, "PushEvolutionButton"));
			Tap(run, "ClickedOKBtn");
			Tap(run, "PushReturnButton", 100);

			Tap(run, "MitamaCmd_0", 100);
			Tap(run, "6", 60);
			Tap(run, "PushSelectChangeFormationButton", 100);
			Tap(run, "Lv2");
			Tap(run, "DecisionButton", 60);
			Tap(run, "PushBackButton", 100);
			Tap(run, "MitamaCmd_2", 100);
			Tap(run, "LvMAX");
			Assert.Contains("label Label \"A locked mitama cannot be used as material.\"", Tap(run, "PushEvolutionButton"));
			Assert.Equal(88, p.Mitama[0].Id);
			Assert.Equal(3, p.Mitama.Count);
		}
	}

	// Selling (SALE_MITAMA): nothing chosen (MITAMA_HAKUKOUKAN_ERR_NO_SOZAI); a rare one and a common one, the rare
	// Yes/No, then the sale: the haku is the table's price, on the screen and the server, and both are gone.
	[Fact]
	public void SellForHaku()
	{
		using (GameRun run = new GameRun())
		{
			Mitama rare = null, common = null;
			Player p = Enter(run, q => { rare = Give(run, q, 13, 3); common = Give(run, q, 1, 1); });
			uint price = (uint)(run.Server.Master.Price(rare) + run.Server.Master.Price(common));
			Tap(run, "MitamaCmd_3", 100);
			Assert.Contains("label Label \"Choose the mitama to exchange.\"", Tap(run, "DecisionButton"));
			Tap(run, "ClickedOKBtn");
			Tap(run, "Lv4");
			Assert.Contains("label Label \"" + price + "\"", Tap(run, "Lv2"));
			Assert.Contains("A rare mitama is among those chosen.", Tap(run, "DecisionButton"));
			Assert.Contains("Exchange the chosen mitama for " + price + " Haku?", Tap(run, "YesButton"));
			string screen = Tap(run, "YesButton", 60);
			Assert.Equal(3000 + price, p.Haku);
			Assert.Equal(new ushort[] { 88 }, p.Mitama.Select(m => m.Id).ToArray());
			Assert.Contains("label Label \"" + p.Haku + "\"", screen);
			Assert.Contains("label Label \"1/50\"", screen);
		}
	}

	// Dictionary (MITAMA_GET): the obtained entries are the server's collection; five of them earn the first collection
	// bonus (COLLECTIONS_BONUS 0: 1000 haku, to the present box), shown in the reward window.
	[Fact]
	public void DictionaryShowsTheCollection()
	{
		using (GameRun run = new GameRun())
		{
			Player p = Enter(run, q => { foreach (int id in new[] { 1, 2, 7, 13 }) Give(run, q, id); });
			string screen = Tap(run, "MitamaCmd_4", 100);
			Assert.Contains("label Label \"" + p.Collection.Count + "/" + run.Server.Master.MitamaTable.Rows.Count + "\"", screen);
			Assert.Equal(p.Collection.Select(id => Still(id)).OrderBy(s => s), ListStills(screen).OrderBy(s => s));
			Assert.Contains("label RewarditemItemName \"1000 Haku\"", screen);
			Assert.Equal(new ushort[] { 0 }, p.CollectionBonuses.ToArray());
			Assert.Equal((byte)PresentType.PT_HAKU, p.Presents.Single().Type);
		}
	}

	// A collection bonus of an amulet (PT_ITEM: two of item 1) shows the item's picture and count in the reward window.
	[Fact]
	public void DictionaryShowsAnItemReward()
	{
		using (GameRun run = new GameRun())
		{
			string bonus = Path.Combine(run.DeviceDir, "T_COLLECTIONS_BONUS.txt");
			File.WriteAllText(bonus, "id\tcollections_count\tpresent_type\tpresent_param\tpresent_count\n0\t5\t3\t1\t2\n");
			run.Server.Master.Files["T_COLLECTIONS_BONUS"] = bonus;
			Player p = Enter(run, q => { foreach (int id in new[] { 1, 2, 7, 13 }) Give(run, q, id); });
			string screen = Tap(run, "MitamaCmd_4", 100);
			Assert.Contains("label RewarditemItemName \"Item: 2\"", screen);
			Assert.Contains("sprite RewarditemItemCard com_stl_gift_01", screen);
			Assert.Equal((byte)PresentType.PT_ITEM, p.Presents.Single().Type);
		}
	}

	// Box extension (MITAMA_LIMIT): two Hougyoku for ten places, up to the cap; then extending at the cap is refused
	// (SHOP_MITAMA_ADD_ATTENTION).
	[Fact]
	public void BoxExtensionUpToTheCap()
	{
		using (GameRun run = new GameRun())
		{
			Player p = Enter(run, q => { q.MitamaLimit = 190; });
			Tap(run, "MitamaCmd_5", 60);
			Tap(run, "ClickedPlusBtn");
			Tap(run, "ClickedPlusBtn");
			Assert.Contains("Use 2 Hougyoku to hold 10 more mitama?", Tap(run, "ClickedDecideBtn", 60));
			string screen = Tap(run, "YesButton", 60);
			Assert.Equal(200, p.MitamaLimit);
			Assert.Equal(8u, p.Hougyoku);
			Assert.Contains("label Label \"Mitama 1 / 200\"", screen);
			Assert.Contains("label Label \"8\"", screen);
			Assert.Contains("label Label \"The mitama box is already at its largest size.\"", Tap(run, "MitamaCmd_5", 60));
		}
	}

	// Box extension with no Hougyoku: the game offers the purchase (MITAMA_SYOJIJYOUGEN_HOUGYOKUFUSOKU, Yes opens the
	// purchase menu) and the server's limit stays.
	[Fact]
	public void BoxExtensionWithoutHougyokuOffersPurchase()
	{
		using (GameRun run = new GameRun())
		{
			Player p = Enter(run, q => { q.HougyokuFree = 0; });
			Assert.Contains("Not enough Hougyoku to raise the mitama limit.", Tap(run, "MitamaCmd_5", 60));
			string screen = Tap(run, "YesButton", 100);
			Assert.Contains("Purchases are not available right now.", screen);
			Assert.Equal(50, p.MitamaLimit);
		}
	}

	// A returning player given what the case needs on the server, logged in again, on the mitama menu.
	static Player Enter(GameRun run, Action<Player> setup)
	{
		Player p = run.StartAsPlayer(setUp: setup);
		OpenMenu(run);
		return p;
	}

	static void OpenMenu(GameRun run)
	{
		run.WaitFor("button MitamaButton");
		run.Do("wait 100");
		run.Do("tap MitamaButton");
		run.WaitFor("button MitamaCmd_5");
		run.Do("wait 30");
	}

	// A mitama of this id at this (zero-based) level in the player's box.
	static Mitama Give(GameRun run, Player p, int id, int level = 0)
	{
		Mitama m = run.Server.Master.NewMitama(id, DateTime.Now);
		m.Level = (byte)level;
		m.Experience = level == 0 ? 0 : (uint)run.Server.Master.T("T_LEVEL_MITAMA")[level, 1];
		run.Server.Master.SetStats(m);
		m.Uid = p.NextMitamaUid++;
		p.Mitama.Add(m);
		p.Collection.Add(m.Id);
		return m;
	}

	static string Tap(GameRun run, string name, int frames = 30)
	{
		run.Do("tap " + name);
		run.Do("wait " + frames);
		return run.Do("show");
	}

	// The still of a mitama in a list (MitamaUtil.GetMitama_S_FileName: id, rarity, attribute).
	static string Still(int id)
	{
		return "mtm_s_" + id.ToString("00000") + "_";
	}

	// The list's mitama in the order shown (their stills' prefixes).
	static string[] ListStills(string screen)
	{
		return Regex.Matches(screen, @"^sprite Button (mtm_s_\d{5}_)", RegexOptions.Multiline).Cast<Match>().Select(m => m.Groups[1].Value).ToArray();
	}
}
