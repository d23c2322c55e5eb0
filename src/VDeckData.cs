/*
 * Holds the player's decks as a list of VDeck objects, each with a deck id and four mitama uids.
 * VDeckData rebuilds the whole list from a player data payload and replaces one deck's uids on a
 * deck-update payload. Lookups that are out of range return 0 or null.
 */
using UnityEngine;
using System.Collections.Generic;

public class VDeck
{
	public	const		int	USER_MITAMA_NUM	= 4;

	private				byte	m_deck_id;

	private				ushort[]	m_mitama_uid;

	/// <summary>
	/// The payload stores decks column-wise: element _id of each array belongs to deck _id. A null
	/// payload leaves both fields unset.
	/// </summary>
	public	VDeck( S_RECV_CREATE_PLAYER_DATA _param, int _id )
	{
		if( _param != null )
		{
			m_deck_id		= _param.m_deck_id[_id];
			m_mitama_uid	= new ushort[ USER_MITAMA_NUM ];

			m_mitama_uid[0]	= _param.m_mitama_1_uid[_id];
			m_mitama_uid[1]	= _param.m_mitama_2_uid[_id];
			m_mitama_uid[2]	= _param.m_mitama_3_uid[_id];
			m_mitama_uid[3]	= _param.m_mitama_4_uid[_id];
		}
	}

	public	VDeck( S_RECV_PLAYER_DATA _param, int _id )
	{
		if( _param != null )
		{
			m_deck_id		= _param.m_deck_id[_id];
			m_mitama_uid	= new ushort[ USER_MITAMA_NUM ];

			m_mitama_uid[0]	= _param.m_mitama_1_uid[_id];
			m_mitama_uid[1]	= _param.m_mitama_2_uid[_id];
			m_mitama_uid[2]	= _param.m_mitama_3_uid[_id];
			m_mitama_uid[3]	= _param.m_mitama_4_uid[_id];
		}
	}

	public			byte	GetDeckID()
	{
		// With no argument the index defaults to 0, so this check always passes.
		if( IsValidData() )
		{
			return m_deck_id;
		}

		return 0;
	}

	public			ushort	GetUserMitamaID( int _index )
	{
		if( IsValidData( _index ) )
		{
			return m_mitama_uid[_index];
		}

		return 0;
	}

	public			void	SetUserMitamaID( int _index, ushort _uid )
	{
		if( IsValidData( _index ) )
		{
			m_mitama_uid[_index] = _uid;
		}
	}

	/// <summary>
	/// Checks only that the mitama index lies in 0..3.
	/// </summary>
	private			bool	IsValidData( int _index = 0 )
	{
		if( _index < 0 || USER_MITAMA_NUM <= _index )
		{
			return false;
		}

		return true;
	}
}

public class VDeckData : VarBase {

	public	const		int	USER_DECK_NUM	= 6;

	private				List< VDeck >	m_arData;

	public	VDeckData()
	{
		m_arData= new List< VDeck >();
	}

	public	int	NUM {
		get {
			return m_arData.Count;
		}
	}

	public	VDeck	GetData( int _id )
	{
		if( IsValidData( _id ) )
		{
			return m_arData[_id];
		}

		return null;
	}

	public	byte	GetDeckID( int _id )
	{
		if( IsValidData( _id ) )
		{
			return m_arData[_id].GetDeckID();
		}

		return 0;
	}

	public	ushort	GetUserMitamaID( int _id, int _index )
	{
		if( IsValidData( _id, _index ) )
		{
			return m_arData[_id].GetUserMitamaID( _index );
		}

		return 0;
	}

	/// <summary>
	/// Replaces all decks with USER_DECK_NUM (6) new ones built from the payload. A null payload
	/// keeps the current list.
	/// </summary>
	public	void	SetData( S_RECV_CREATE_PLAYER_DATA _param )
	{
		if( _param != null )
		{
			m_arData.Clear();

			for( int i = 0; i < USER_DECK_NUM; i++ )
			{
				m_arData.Add( new VDeck( _param, i ) );
			}
		}
	}

	public	void	SetData( S_RECV_PLAYER_DATA _param )
	{
		if( _param != null )
		{
			m_arData.Clear();

			for( int i = 0; i < USER_DECK_NUM; i++ )
			{
				m_arData.Add( new VDeck( _param, i ) );
			}
		}
	}

	public	void	SetData( S_RECV_DECK_UPDATE_DATA _param )
	{
		if( _param != null )
		{
			// The payload's deck id is used directly as the list position.
			VDeck	deck = m_arData[(int)_param.m_deck_id];

			for( int i = 0; i < VDeck.USER_MITAMA_NUM; i++ )
			{
				deck.SetUserMitamaID( i, _param.m_mitama_uid[i] );
			}
		}
	}

	private			bool	IsValidData( int _id, int _index = -1 )
	{
		if( _id < 0 || NUM <= _id )
		{
			return false;
		}

		// -1 means only the deck id is checked.
		if( _index != -1 )
		{
			if( _index < 0 || VDeck.USER_MITAMA_NUM <= _index )
			{
				return false;
			}
		}

		return true;
	}
}
