/*
 * Parses ticket rows of six tab-separated columns into records and serves them by ID. Each record
 * holds a name, an image ID, a lottery item ID, an end time and a coupon flag. FArrayTicketData
 * looks the records up through FindByID, and each getter returns an empty string, 0, false or the
 * current time when the ID is missing.
 */
using System;
using UnityEngine;
using System.Globalization;

// ============================================================
// チケットコードデータクラス
// ============================================================
public class FTicketData : FixBase
{
	private ushort m_still_id = 0; // 画像ID
	private byte m_lot_id = 0; // 福引でプレゼントするアイテムID
	private bool m_coupon_f = false; // クーポンフラグ
	private string m_name = string.Empty; // 名前
	/// <summary>
	/// Initialized at construction, so a ticket built from a null line reports its creation moment
	/// as its end time.
	/// </summary>
	private DateTime m_end_time = DateTime.Now; // 終了日時

	// コンストラクタ
	public FTicketData( string _line )
	{
		if ( _line != null ) {
			string[] work = _line.Split('\t');
			
			// 値の設定
			m_id = this.ParseInt32( work, 0 );
			// The name is read by direct index, so a row with fewer than six columns throws here
			// or at column 4, rather than defaulting.
			m_name = work[1];
			m_still_id = ParseUInt16( work, 2 );
			m_lot_id = ParseByte( work, 3 );
			// Column 4 must match the pattern exactly under the invariant culture; otherwise
			// ParseExact throws FormatException and the ticket is not created.
			m_end_time = DateTime.ParseExact( work[4], "yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture );
			m_coupon_f = this.ParseBool(work, 5);
		}
	}

	// 名前取得
	public string Name {
		get { return m_name; }
	}
	// 画像ID取得
	public ushort StillID {
		get { return m_still_id; }
	}
	// 福引でプレゼントするアイテムID取得
	public byte LotID {
		get { return m_lot_id; }
	}

	// 終了日時
	public DateTime EndTime {
		get { return m_end_time; }
	}

	// クーポンフラグ
	public bool CouponF {
		get { return m_coupon_f; }
	}
};

// ============================================================
// チケットデータテーブル 管理クラス
// ============================================================
public class FArrayTicketData : FixArrayBase
{
	// コンストラクタ
	public FArrayTicketData()
	{
	}

	// テーブル検索
	public FTicketData FindByID( int _id )
	{
		if (m_htData.ContainsKey(_id) == false)
		{
			return null;
		}
		// The `as` cast yields null if the stored entry is not an FTicketData, so a wrong type
		// behaves like a missing ID.
		return m_htData[_id] as FTicketData;
	}

	// 名前取得
	public string GetName( int _id )
	{
		FTicketData data = FindByID( _id );
		if ( data != null) {
			return data.Name;
		}
		return string.Empty;
	}
	// 画像ID取得
	public ushort GetStillID( int _id )
	{
		FTicketData data = FindByID( _id );
		if ( data != null) {
			return data.StillID;
		}
		return 0;
	}
	// 福引でプレゼントするアイテムID取得
	public byte GetLotID( int _id )
	{
		FTicketData data = FindByID( _id );
		if ( data != null) {
			return data.LotID;
		}
		return 0;
	}

	// 終了日時
	public DateTime GetEndTime( int _id )
	{
		FTicketData data = FindByID( _id );
		if ( data != null ) {
			return data.EndTime;
		}
		// The fallback is the time of this call, so an unknown ticket looks as if it expires now.
		return DateTime.Now;
	}

	// クーポンフラグ
	public bool GetCouponF( int _id )
	{
		FTicketData data = FindByID( _id );
		if ( data != null ) {
			return data.CouponF;
		}
		return false;
	}

	// データ生成
	protected override FixBase CreateData( string _line )
	{
		return new FTicketData( _line );
	}
};
