/*
 * Parses a title banner row of six tab-separated columns into iOS and Android URLs, a start time,
 * an end time and an active flag.
 */
using System;
using UnityEngine;
using System.Globalization;

// ============================================================
// タイトルバナー情報コードデータクラス
// ============================================================
public class FTitleBannerData : FixBase
{
	private bool		m_active_f			= false;	// 有効フラグ
	private string		m_url_ios			= string.Empty;	// URL(iOS)
	private string		m_url_android		= string.Empty;	// URL(android)
	/// <summary>
	/// Both times are set when the object is constructed, so a null line leaves start and end equal
	/// to the creation moment.
	/// </summary>
	private DateTime	m_start_time		= DateTime.Now;		// 開始日時
	private DateTime	m_end_time			= DateTime.Now;		// 終了日時

	// コンストラクタ
	public FTitleBannerData( string _line )
	{
		if ( _line != null ) {
			string[] work = _line.Split('\t');
			
			// 値の設定
			m_id			= ParseInt32( work, 0 );
			m_url_ios		= work[1];
			m_url_android	= work[2];
			// Columns 3 and 4 must each match the pattern exactly, or ParseExact throws; nothing
			// here checks that the start precedes the end.
			m_start_time	= DateTime.ParseExact( work[3], "yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture );
			m_end_time		= DateTime.ParseExact( work[4], "yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture );
			m_active_f		= ParseBool(work, 5);
		}
	}

	// URL(iOS)
	public string URL_iOS {
		get { return m_url_ios; }
	}
	// URL(Android)
	public string URL_Android {
		get { return m_url_android; }
	}
	// 開始日時
	public DateTime StartTime {
		get { return m_start_time; }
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
