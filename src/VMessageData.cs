using UnityEngine;
using System;
using System.Collections.Generic;
public class VMessageData : VarBase
{
	/// <summary>
	/// Holds one VMessage per received entry, in payload order. Every index-based getter reads from
	/// it, and the gain, remove and remove-all SetData overloads replace its contents wholesale.
	/// </summary>
	private List<VMessage> m_arData;
	
	/// <summary>コンストラクタ</summary>
	public VMessageData()
	{
		// Starts empty, so NUM is 0 and every getter returns its fallback until a SetData overload
		// fills the list.
		m_arData = new List<VMessage>();
	}
	
	/// <summary>個数</summary>
	public int NUM
	{
		get{ return m_arData.Count; }
	}
	
	/// <summary>データ取得</summary>
	public VMessage GetData( int _id )
	{
		if( IsValidData( _id ) == true ){
			return m_arData[_id];
		}
		
		// An index outside 0..NUM-1 gives null, so callers must check before using the result. For
		// example, with 3 messages, index 3 returns null.
		return null;
	}
	
	/// <summary>ユニークID取得</summary>
	public ushort GetUID( int _id )
	{
		if( IsValidData( _id ) == true ){
			return m_arData[_id].GetUID();
		}
		
		// Zero is the fallback for an invalid index, so it cannot be told apart from a stored UID
		// of 0.
		return 0;
	}
	
	/// <summary>送信者のプレイヤー名</summary>
	public string GetSendPlayerName( int _id )
	{
		if( IsValidData( _id ) == true ){
			return m_arData[_id].GetSendPlayerName();
		}
		
		return string.Empty;
	}
	
	/// <summary>送信者のプレイヤーレベル</summary>
	public ushort GetSendPlayerLevel( int _id )
	{
		if( IsValidData( _id ) == true ){
			return m_arData[_id].GetSendPlayerLevel();
		}
		
		return 0;
	}
	
	/// <summary>送信者のプレイヤー通算プレイ時間</summary>
	public DateTime GetSendPlayerPlayTime( int _id )
	{
		if( IsValidData( _id ) == true ){
			return m_arData[_id].GetSendPlayerPlayTime();
		}
		
		// An invalid index yields the current local time rather than a fixed value, so repeated
		// calls return different results.
		return DateTime.Now;
	}
	
	/// <summary>送信者のプレイヤー御霊ＩＤ</summary>
	public ushort GetSendPlayerMitamaID( int _id )
	{
		if( IsValidData( _id ) == true ){
			return m_arData[_id].GetSendPlayerMitamaID();
		}
		
		return 0;
	}
	
	/// <summary>送信者のプレイヤー御霊レベル</summary>
	public byte GetSendPlayerMitamaLevel( int _id )
	{
		if( IsValidData( _id ) == true ){
			return m_arData[_id].GetSendPlayerMitamaLevel();
		}
		
		return 0;
	}
	
	/// <summary>送信者のプレイヤー体術基礎値</summary>
	public uint GetSendPlayerStaminaBase( int _id )
	{
		if( IsValidData( _id ) == true ){
			return m_arData[_id].GetSendPlayerStaminaBase();
		}
		
		return 0;
	}
	
	/// <summary>送信者のプレイヤー技術基礎値</summary>
	public uint GetSendPlayerAttackBase( int _id )
	{
		if( IsValidData( _id ) == true ){
			return m_arData[_id].GetSendPlayerAttackBase();
		}
		
		return 0;
	}
	
	/// <summary>送信者のプレイヤー体術加算値</summary>
	public byte GetSendPlayerStaminaPlus( int _id )
	{
		if( IsValidData( _id ) == true ){
			return m_arData[_id].GetSendPlayerStaminaPlus();
		}
		
		return 0;
	}
	
	/// <summary>送信者のプレイヤー技術加算値</summary>
	public byte GetSendPlayerAttackPlus( int _id )
	{
		if( IsValidData( _id ) == true ){
			return m_arData[_id].GetSendPlayerAttackPlus();
		}
		
		return 0;
	}
	
	/// <summary>送信者のプレイヤー消費減少値</summary>
	public byte GetSendPlayerCostMinus( int _id )
	{
		if( IsValidData( _id ) == true ){
			return m_arData[_id].GetSendPlayerCostMinus();
		}
		
		return 0;
	}
	
	/// <summary>メッセージ</summary>
	public string GetMessage( int _id )
	{
		if( IsValidData( _id ) == true ){
			return m_arData[_id].GetMessage();
		}
		
		return string.Empty;
	}
	
	/// <summary>プロテクトフラグ</summary>
	public bool GetProtectF( int _id )
	{
		if( IsValidData( _id ) == true ){
			return m_arData[_id].GetProtectF();
		}
		
		// An invalid index reads as false, the same as an unprotected message.
		return false;
	}
	
	/// <summary>NEWフラグ</summary>
	public bool GetNewF( int _id )
	{
		if( IsValidData( _id ) == true ){
			return m_arData[_id].GetNewF();
		}
		
		return false;
	}
	
	/// <summary>時刻</summary>
	public DateTime GetTime( int _id )
	{
		if( IsValidData( _id ) == true ){
			return m_arData[_id].GetTime();
		}
		
		// Same fallback as the play time getter: the current time for an invalid index.
		return DateTime.Now;
	}
	
	/// <summary>データのセット</summary>
	public void SetData( S_RECV_MESSAGE_GAIN_DATA _param )
	{
		if( _param != null ){
			
			// Clearing first makes the list mirror exactly this payload. A non-null payload with
			// m_message_num of 0 leaves it empty, while a null payload keeps the old list
			// untouched.
			m_arData.Clear();
			
			for( int i=0; i<_param.m_message_num; i++ )
			{
				// Each VMessage is built from the whole payload plus its position i, so list index
				// i matches entry i of the received data.
				m_arData.Add( new VMessage( _param, i ) );
			}
		}
	}
	
	/// <summary>データのセット</summary>
	public void SetData( S_RECV_MESSAGE_REMOVE_DATA _param )
	{
		if( _param != null ){
			
			// Handled like the gain payload: the list is replaced by the m_message_num entries
			// this payload holds.
			m_arData.Clear();
			
			for( int i=0; i<_param.m_message_num; i++ )
			{
				m_arData.Add( new VMessage( _param, i ) );
			}
		}
	}
	
	/// <summary>データのセット</summary>
	public void SetData( S_RECV_MESSAGE_REMOVE_ALL_DATA _param )
	{
		if( _param != null ){
			
			// Same replace-all rebuild as the other two list payloads, with the same null and
			// zero-count behaviour.
			m_arData.Clear();
			
			for( int i=0; i<_param.m_message_num; i++ )
			{
				m_arData.Add( new VMessage( _param, i ) );
			}
		}
	}
	
	/// <summary>プロテクトデータのセット</summary>
	public void SetData( S_RECV_MESSAGE_PROTECT_DATA _param )
	{
		if( _param != null ){
			// Updates entries in place without rebuilding. Every entry whose UID matches is
			// changed, so duplicate UIDs all change, and an unknown UID changes nothing.
			for( int i=0; i<NUM; i++ )
			{
				if( m_arData[i].GetUID() == _param.m_unique_id ){
					// Any m_protect_f above zero counts as protected; 0 clears the flag.
					m_arData[i].SetProtectF( (_param.m_protect_f > 0) ? true : false );
				}
			}
		}
	}
	
	/// <summary>既読データのセット</summary>
	public void SetData( S_RECV_MESSAGE_READ_DATA _param )
	{
		if( _param != null ){
			for( int i=0; i<NUM; i++ )
			{
				if( m_arData[i].GetUID() == _param.m_unique_id ){
					// Only clears the NEW flag; nothing in this class sets it back to true.
					m_arData[i].SetNewF( false );
				}
			}
		}
	}
	
	/// <summary>送信者のプレイヤー体術値</summary>
	public uint GetSendPlayerStamina( int _id )
	{
		if( IsValidData( _id ) == true ){
			return m_arData[_id].GetSendPlayerStamina();
		}
		
		return 0;
	}
	
	/// <summary>送信者のプレイヤー技術値</summary>
	public uint GetSendPlayerAttack( int _id )
	{
		if( IsValidData( _id ) == true ){
			return m_arData[_id].GetSendPlayerAttack();
		}
		
		return 0;
	}
	
	/// <summary>送信者のプレイヤー速力値</summary>
	public ushort GetSendPlayerSpeed( int _id )
	{
		if( IsValidData( _id ) == true ){
			return m_arData[_id].GetSendPlayerSpeed();
		}
		
		return 0;
	}
	
	/// <summary>有効なデータかどうか</summary>
	bool IsValidData( int _id )
	{
		// Rejects negatives and anything at or past the count. With NUM at 0, every index fails,
		// so all getters return their fallbacks.
		if( _id < 0 || NUM <= _id ){
			return false;
		}
		
		return true;
	}
}
