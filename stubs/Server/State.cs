// Stand-in for the game's server: the state the stand-in keeps in memory (accounts, sessions, players and
// everything a player owns or has done).
using System;
using System.Collections.Generic;
using System.Linq;

namespace StandInServer
{
	public class State
	{
		/// <summary>Device uuid -> player id.</summary>
		public readonly Dictionary<string, uint> Accounts = new Dictionary<string, uint>();
		/// <summary>Session id (40 characters) -> session.</summary>
		public readonly Dictionary<string, Session> Sessions = new Dictionary<string, Session>();
		public readonly Dictionary<uint, Player> Players = new Dictionary<uint, Player>();
		/// <summary>Serial codes: code -> what it gives.</summary>
		public readonly Dictionary<string, Serial> Serials = new Dictionary<string, Serial>();
		/// <summary>Receipts already paid in (CHARGE).</summary>
		public readonly HashSet<string> Receipts = new HashSet<string>();
		public uint NextPlayerId = 100001;
		public int NextSession = 1;

		public Player PlayerByUuid(string uuid)
		{
			uint id;
			return uuid != null && Accounts.TryGetValue(uuid, out id) ? Players[id] : null;
		}

		public Player PlayerByInvite(string code)
		{
			return Players.Values.FirstOrDefault(p => p.InviteCode == code);
		}
	}

	public class Session
	{
		public string Sid;
		public uint PlayerId;
	}

	public class Serial
	{
		public string Code;
		public byte PresentType;
		public ushort PresentParam;
		public uint PresentCount;
		public DateTime End;
		public HashSet<uint> UsedBy = new HashSet<uint>();
	}

	public class Mitama
	{
		public ushort Uid;
		public ushort Id;
		public byte Level;
		public byte AwakeCount;
		public uint Experience;
		public uint Stamina;
		public uint Attack;
		public byte StaminaPlus;
		public byte AttackPlus;
		public byte CostMinus;
		public ushort CollaboCount;
		public bool Favorite;
		public bool New = true;
		public DateTime Got;
	}

	public class Present
	{
		public ushort Uid;
		public byte Type;
		public ushort Param;
		public byte Reason;
		public ushort ReasonParam;
		public string ReasonString = "";
		public uint Count;
		public DateTime Time;
	}

	/// <summary>Status of one job or area (normal, special, event or branch) as the AREA/TERRITORY replies give it.</summary>
	public class Progress
	{
		public byte Status;
		public byte EventStatus;
		public byte BonusStatus;
		public uint Counter;
	}

	/// <summary>A friend link as one side sees it.</summary>
	public class FriendLink
	{
		public bool Favorite;
		public bool New = true;
		public DateTime Since;
	}

	/// <summary>A battle between START_BATTLE and END_BATTLE (also the reply RESTART_BATTLE repeats).</summary>
	public class Battle
	{
		public S_RECV_START_BATTLE_DATA Start;
		public byte DeckId;
		public ushort[] MemberUids;
		public uint HelpPlayerId;
		public bool HelpFriend;
	}

	/// <summary>A training battle between START_TRAINING and END_TRAINING.</summary>
	public class Training
	{
		public S_RECV_START_TRAINING_DATA Start;
		public byte DeckId;
		public ushort[] MemberUids;
	}

	public class Player
	{
		public uint Id;
		public string Uuid;
		public string Name;
		public DateTime BirthDate;
		public ushort Level;
		public uint Experience;
		public uint Haku;
		public uint HougyokuFree;
		public uint HougyokuPaid;
		public uint Friendship;
		public uint MonthCharges;
		public byte PlaypointLimit;
		/// <summary>When the play points are full again (at or before now: full).</summary>
		public DateTime PlaypointFull;
		public ushort CostLimit;
		public byte FriendLimit;
		public ushort MitamaLimit;
		public byte TrainingRank = 1;
		public uint TrainingPoint;
		public byte TutorialCounter;
		public ushort ClearedJobId;
		public byte LastUsedDeckId;
		public uint CommandUid = 1;
		public DateTime LastLogin;
		public DateTime Created;
		public byte SetF;
		public byte OsKind;
		public string DeviceId = "";
		// account transfer (ACCOUNT, PASSWORD, QUESTION, CHANGE)
		public string SecretCode = "";
		public string Password = "";
		public byte QuestionType;
		public string Answer = "";
		// help
		public uint HelpFriendNum, HelpOtherNum, HelpFriendship;
		// login bonus
		public ushort LoginBonusCount;
		public DateTime LastBonusDay;
		public List<ushort> TodayBonus = new List<ushort>();
		// codes
		public string InviteCode = "";
		public bool Invited;
		public uint InviteCount;
		public bool SerialUsed;
		public List<string> KiwamiCodes = new List<string>();
		public List<DateTime> KiwamiTimes = new List<DateTime>();

		public readonly List<Mitama> Mitama = new List<Mitama>();
		public ushort NextMitamaUid = 1;
		/// <summary>Every mitama id ever obtained (MITAMA_GET).</summary>
		public readonly SortedSet<ushort> Collection = new SortedSet<ushort>();
		public readonly HashSet<ushort> CollectionBonuses = new HashSet<ushort>();
		/// <summary>Six decks of four mitama uids (0 = empty).</summary>
		public readonly ushort[][] Decks = Enumerable.Range(0, 6).Select(i => new ushort[4]).ToArray();

		public readonly Dictionary<uint, FriendLink> Friends = new Dictionary<uint, FriendLink>();
		/// <summary>Players who asked this player to be friends, with when.</summary>
		public readonly Dictionary<uint, DateTime> RequestsIn = new Dictionary<uint, DateTime>();
		/// <summary>Helpers borrowed (player id -> when), so a helper counts once a day.</summary>
		public readonly Dictionary<uint, DateTime> HelpedBy = new Dictionary<uint, DateTime>();

		public readonly List<Present> Presents = new List<Present>();
		public ushort NextPresentUid = 1;

		/// <summary>Job and area progress by kind (JobType) and id.</summary>
		public readonly Dictionary<int, Dictionary<int, Progress>> Jobs = new Dictionary<int, Dictionary<int, Progress>>();
		public readonly Dictionary<int, Dictionary<int, Progress>> Areas = new Dictionary<int, Dictionary<int, Progress>>();
		public readonly Dictionary<int, byte> Territories = new Dictionary<int, byte>();

		public Battle Battle;
		public Training Training;
		/// <summary>Training ranks reached: rank id -> (rank up seen, mastered).</summary>
		public readonly Dictionary<int, bool> TrainingMastered = new Dictionary<int, bool>();
		public uint CompePointDaily, CompePointTotal;

		/// <summary>Ticket id -> count (coupon tickets too).</summary>
		public readonly Dictionary<ushort, ushort> Tickets = new Dictionary<ushort, ushort>();

		/// <summary>Quiz answers by category: totals and corrects (PLAYER_DETAIL).</summary>
		public readonly uint[] QuizTotal = new uint[8];
		public readonly uint[] QuizCorrect = new uint[8];

		public uint Hougyoku { get { return HougyokuFree + HougyokuPaid; } }

		/// <summary>Spends gems, free ones first. False when there are not enough.</summary>
		public bool SpendHougyoku(uint n)
		{
			if (Hougyoku < n) return false;
			uint free = Math.Min(n, HougyokuFree);
			HougyokuFree -= free;
			HougyokuPaid -= n - free;
			return true;
		}

		public Mitama FindMitama(ushort uid)
		{
			return uid == 0 ? null : Mitama.FirstOrDefault(m => m.Uid == uid);
		}

		public bool InDeck(ushort uid)
		{
			return uid != 0 && Decks.Any(d => d.Contains(uid));
		}

		/// <summary>The leader: the first mitama of the last used deck (the first deck with a leader, else the first mitama).</summary>
		public Mitama Leader
		{
			get
			{
				Mitama m = FindMitama(Decks[LastUsedDeckId][0]);
				if (m == null) m = Decks.Select(d => FindMitama(d[0])).FirstOrDefault(x => x != null);
				return m ?? Mitama.FirstOrDefault();
			}
		}

		public Dictionary<int, Progress> JobsOf(int jobType)
		{
			Dictionary<int, Progress> d;
			if (!Jobs.TryGetValue(jobType, out d)) Jobs[jobType] = d = new Dictionary<int, Progress>();
			return d;
		}

		public Dictionary<int, Progress> AreasOf(int jobType)
		{
			Dictionary<int, Progress> d;
			if (!Areas.TryGetValue(jobType, out d)) Areas[jobType] = d = new Dictionary<int, Progress>();
			return d;
		}

		/// <summary>Play points now (the game's VPlayerData.GetPlaypoint rule, from the time they are full again).</summary>
		public int Playpoint(DateTime now, int secondsPerPoint)
		{
			if (PlaypointFull <= now) return PlaypointLimit;
			int span = (int)Math.Ceiling((PlaypointFull - now).TotalSeconds);
			return PlaypointLimit - (span + secondsPerPoint - 1) / secondsPerPoint;
		}

		/// <summary>Seconds until the play points are full (the replies' m_playpoint_time).</summary>
		public uint PlaypointTime(DateTime now)
		{
			return PlaypointFull <= now ? 0 : (uint)Math.Ceiling((PlaypointFull - now).TotalSeconds);
		}
	}
}
