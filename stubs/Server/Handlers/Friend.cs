// Stand-in for the game's server: friends (FRIEND_GAIN, FRIEND_SEARCH, FRIEND_REQUEST, FRIEND_APPROVAL,
// FRIEND_PERMIT, FRIEND_REFUSE, FRIEND_REMOVE, PRIEND_READ, FRIEND_FAVORITE).
using System;
using System.Collections.Generic;
using System.Linq;

namespace StandInServer
{
	public partial class GameServer
	{
		List<Player> FriendsOf(Player p)
		{
			return p.Friends.OrderBy(f => f.Value.Since).Select(f => State.Players[f.Key]).ToList();
		}

		List<Player> RequestsOf(Player p)
		{
			return p.RequestsIn.OrderBy(r => r.Value).Select(r => State.Players[r.Key]).ToList();
		}

		[Handles(Proto.PROTO_FRIEND_GAIN)]
		JSONPack FriendGain(Context c, S_SEND_FRIEND_GAIN_DATA q)
		{
			S_RECV_FRIEND_GAIN_DATA r = new S_RECV_FRIEND_GAIN_DATA();
			PutFriends(r, c.Player, FriendsOf(c.Player), c.Now);
			r.m_new_friend_num = (byte)c.Player.Friends.Values.Count(f => f.New);
			return r;
		}

		/// <summary>A player by id, with whether it is a friend, asked by this player, or asking this player.</summary>
		[Handles(Proto.PROTO_FRIEND_SEARCH)]
		JSONPack FriendSearch(Context c, S_SEND_FRIEND_SEARCH_DATA q)
		{
			Player p = c.Player, o;
			if (q.m_player_id == p.Id || !State.Players.TryGetValue(q.m_player_id, out o)) return Fail(ProtoResult.PRORES_USER_NOT_FOUND);
			S_RECV_FRIEND_SEARCH_DATA r = new S_RECV_FRIEND_SEARCH_DATA();
			PutFriends(r, p, new List<Player> { o }, c.Now);
			r.m_friend_f = new[] { (byte)(p.Friends.ContainsKey(o.Id) ? 1 : 0) };
			r.m_request_f = new[] { (byte)(o.RequestsIn.ContainsKey(p.Id) ? 1 : 0) };
			r.m_approval_f = new[] { (byte)(p.RequestsIn.ContainsKey(o.Id) ? 1 : 0) };
			return r;
		}

		/// <summary>Asks another player to be friends; both lists must have room.</summary>
		[Handles(Proto.PROTO_FRIEND_REQUEST)]
		JSONPack FriendRequest(Context c, S_SEND_FRIEND_REQUEST_DATA q)
		{
			Player p = c.Player, o;
			if (q.m_player_id == p.Id || !State.Players.TryGetValue(q.m_player_id, out o)) return Fail(ProtoResult.PRORES_USER_NOT_FOUND);
			if (p.Friends.ContainsKey(o.Id)) return Fail(ProtoResult.PRORES_ALREADY_FRIEND);
			if (o.RequestsIn.ContainsKey(p.Id)) return Fail(ProtoResult.PRORES_ALREADY_REQUEST);
			if (p.RequestsIn.ContainsKey(o.Id)) return Fail(ProtoResult.PRORES_ALREADY_APPROVAL);
			if (p.Friends.Count >= p.FriendLimit) return Fail(ProtoResult.PRORES_FRIEND_OVER_1);
			if (o.Friends.Count >= o.FriendLimit) return Fail(ProtoResult.PRORES_FRIEND_OVER_2);
			o.RequestsIn[p.Id] = c.Now;
			return new S_RECV_FRIEND_REQUEST_DATA();
		}

		/// <summary>The requests waiting for this player's answer.</summary>
		[Handles(Proto.PROTO_FRIEND_APPROVAL)]
		JSONPack FriendApproval(Context c, S_SEND_FRIEND_APPROVAL_DATA q)
		{
			S_RECV_FRIEND_APPROVAL_DATA r = new S_RECV_FRIEND_APPROVAL_DATA();
			PutFriends(r, c.Player, RequestsOf(c.Player), c.Now);
			r.m_now_friend_num = (byte)c.Player.Friends.Count;
			return r;
		}

		/// <summary>Accepts a request: both become friends (new to this player).</summary>
		[Handles(Proto.PROTO_FRIEND_PERMIT)]
		JSONPack FriendPermit(Context c, S_SEND_FRIEND_PERMIT_DATA q)
		{
			Player p = c.Player, o;
			if (!p.RequestsIn.ContainsKey(q.m_player_id) || !State.Players.TryGetValue(q.m_player_id, out o)) return Fail(ProtoResult.PRORES_USER_NOT_FOUND);
			if (p.Friends.Count >= p.FriendLimit) return Fail(ProtoResult.PRORES_FRIEND_OVER_1);
			if (o.Friends.Count >= o.FriendLimit) return Fail(ProtoResult.PRORES_FRIEND_OVER_2);
			p.RequestsIn.Remove(o.Id);
			o.RequestsIn.Remove(p.Id);
			p.Friends[o.Id] = new FriendLink { Since = c.Now };
			o.Friends[p.Id] = new FriendLink { Since = c.Now };
			S_RECV_FRIEND_PERMIT_DATA r = new S_RECV_FRIEND_PERMIT_DATA();
			PutFriends(r, p, RequestsOf(p), c.Now);
			r.m_now_friend_num = (byte)p.Friends.Count;
			return r;
		}

		[Handles(Proto.PROTO_FRIEND_REFUSE)]
		JSONPack FriendRefuse(Context c, S_SEND_FRIEND_REFUSE_DATA q)
		{
			Player p = c.Player;
			if (!p.RequestsIn.Remove(q.m_player_id)) return Fail(ProtoResult.PRORES_USER_NOT_FOUND);
			S_RECV_FRIEND_REFUSE_DATA r = new S_RECV_FRIEND_REFUSE_DATA();
			PutFriends(r, p, RequestsOf(p), c.Now);
			return r;
		}

		/// <summary>Ends a friendship on both sides.</summary>
		[Handles(Proto.PROTO_FRIEND_REMOVE)]
		JSONPack FriendRemove(Context c, S_SEND_FRIEND_REMOVE_DATA q)
		{
			Player p = c.Player;
			if (!p.Friends.Remove(q.m_player_id)) return Fail(ProtoResult.PRORES_NOT_FRIEND);
			State.Players[q.m_player_id].Friends.Remove(p.Id);
			S_RECV_FRIEND_REMOVE_DATA r = new S_RECV_FRIEND_REMOVE_DATA();
			PutFriends(r, p, FriendsOf(p), c.Now);
			r.m_new_friend_num = (byte)p.Friends.Values.Count(f => f.New);
			return r;
		}

		/// <summary>A friend seen: no longer new.</summary>
		[Handles(Proto.PROTO_PRIEND_READ)]
		JSONPack FriendRead(Context c, S_SEND_FRIEND_READ_DATA q)
		{
			FriendLink f;
			if (!c.Player.Friends.TryGetValue(q.m_player_id, out f)) return Fail(ProtoResult.PRORES_NOT_FRIEND);
			f.New = false;
			return new S_RECV_FRIEND_READ_DATA { m_player_id = q.m_player_id };
		}

		/// <summary>Marks or unmarks a friend as favourite (each call turns it over).</summary>
		[Handles(Proto.PROTO_FRIEND_FAVORITE)]
		JSONPack FriendFavorite(Context c, S_SEND_FRIEND_FAVORITE_DATA q)
		{
			FriendLink f;
			if (!c.Player.Friends.TryGetValue(q.m_player_id, out f)) return Fail(ProtoResult.PRORES_NOT_FRIEND);
			f.Favorite = !f.Favorite;
			return new S_RECV_FRIEND_FAVORITE_DATA { m_player_id = q.m_player_id, m_favorite_f = (byte)(f.Favorite ? 1 : 0) };
		}
	}
}
