/*
 * Turns tab-separated rows into serial-code link records and serves their fields by ID. Each
 * record holds a title, an item comment, three banner URLs, an end time and an active flag. The
 * record constructor reads fixed columns 0 to 7. FArraySerialInfoData keeps the records in the
 * inherited m_htData, and each of its getters goes through FindByID. When the ID has no record, a
 * getter returns a fixed fallback: an empty string, false, or the current time.
 */
using System;
using System.Globalization;
using UnityEngine;

// ============================================================
// シリアルコード連携情報 コードデータクラス
// ============================================================
public class FSerialInfoData : FixBase
{
	private bool		m_active_f		= false;	// 有効フラグ
	private string		m_title			= string.Empty;	// タイトル
	private string		m_item			= string.Empty;	// 入手するコンテンツのコメント
	private string		m_banner_url	= string.Empty;	// バナーURL
	private string		m_banner_ios_url= string.Empty;	// バナーURL（iOS用）
	private string		m_banner_android_url	= string.Empty;	// バナーURL（Android用）
	/// <summary>
	/// Set when the object is constructed, so a record built from a null line reports its own
	/// creation moment as its end time.
	/// </summary>
	private DateTime	m_end_time		= DateTime.Now;		// 終了日時

	// コンストラクタ
	public FSerialInfoData( string _line )
	{
		// A null line skips all parsing, so every field keeps its initializer value and m_id is
		// not assigned here.
		if ( _line != null ) {
			string[] work = _line.Split('\t');
			
			// 値の設定
			m_id = ParseInt32( work, 0 );
			// Text columns are read by direct indexing, so a row with fewer than eight columns
			// throws IndexOutOfRangeException rather than falling back to a default.
			m_title = work[1];
			m_item = work[2];
			m_banner_url = work[3];
			m_banner_ios_url = work[4];
			m_banner_android_url = work[5];
			// Column 6 must match the pattern exactly, using a 24-hour clock under the invariant
			// culture; any other layout makes ParseExact throw FormatException, and the
			// constructor fails.
			m_end_time = DateTime.ParseExact( work[6], "yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture );
			m_active_f = ParseBool(work, 7);
		}
	}

	// タイトル
	public string Title {
		get { return m_title; }
	}
	// 入手するコンテンツのコメント
	public string Item {
		get { return m_item; }
	}
	// バナーのURL
	public string BannerURL {
		get { return m_banner_url; }
	}
	// バナーのURL（iOS用）
	public string BanneriOSURL {
		get { return m_banner_ios_url; }
	}
	// バナーのURL（Android用）
	public string BannerAndroidURL {
		get { return m_banner_android_url; }
	}
	// 終了日時
	public DateTime EndTime {
		get { return m_end_time; }
	}

	// 有効フラグ
	public bool ActiveF {
		get { return m_active_f; }
	}
};

// ============================================================
// シリアルコード連携情報テーブル 管理クラス
// ============================================================
public class FArraySerialInfoData : FixArrayBase
{
	// コンストラクタ
	public FArraySerialInfoData()
	{
	}

	// テーブル検索
	public FSerialInfoData FindByID( int _id )
	{
		if (m_htData.ContainsKey(_id) == false)
		{
			return null;
		}
		// The `as` cast yields null if the stored entry is not an FSerialInfoData, so callers see
		// the same null as they do for a missing ID.
		return m_htData[_id] as FSerialInfoData;
	}

	// タイトル
	public string GetTitle( int _id )
	{
		FSerialInfoData data = FindByID( _id );
		if ( data != null ) {
			return data.Title;
		}
		return	string.Empty;
	}
	// 入手するコンテンツのコメント
	public string GetItem( int _id )
	{
		FSerialInfoData data = FindByID( _id );
		if ( data != null ) {
			return data.Item;
		}
		return	string.Empty;
	}
	// バナーのURL
	public string GetBannerURL( int _id )
	{
		FSerialInfoData data = FindByID( _id );
		if ( data != null ) {
			return data.BannerURL;
		}
		return	string.Empty;
	}
	// バナーのURL（iOS用）
	public string GetBanneriOSURL( int _id )
	{
		FSerialInfoData data = FindByID( _id );
		if ( data != null ) {
			return data.BanneriOSURL;
		}
		return	string.Empty;
	}
	// バナーのURL（Android用）
	public string GetBannerAndroidURL( int _id )
	{
		FSerialInfoData data = FindByID( _id );
		if ( data != null ) {
			return data.BannerAndroidURL;
		}
		return	string.Empty;
	}
	// 終了日時
	public DateTime GetEndTime( int _id )
	{
		FSerialInfoData data = FindByID( _id );
		if ( data != null ) {
			return data.EndTime;
		}
		// The fallback is the time of this call, not a stored value, so two lookups of a missing
		// ID can return different times.
		return	DateTime.Now;
	}

	// 有効フラグ
	public bool GetActiveF( int _id )
	{
		FSerialInfoData data = FindByID( _id );
		if ( data != null ) {
			return data.ActiveF;
		}
		return	false;
	}

	// データ生成
	protected override FixBase CreateData( string _line )
	{
		return new FSerialInfoData( _line );
	}
};
