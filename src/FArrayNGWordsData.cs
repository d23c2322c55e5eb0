/*
 * Holds word records parsed from tab-separated lines and looks them up by id. Each getter returns
 * an empty string or false when the id is absent.
 */
using UnityEngine;

public class FNGWordsData : FixBase
{
	private string m_word = string.Empty;
	private bool m_parts_f = false;
	private bool m_name_f = false;
	private bool m_message_f = false;
	private bool m_active_f = false;
	
	
	/// <summary>
	/// Column order is id, then word, then four flags in columns 2 to 5. A null line leaves every
	/// field declared here at its initializer. Column 1 is indexed directly, so a line with fewer
	/// than two columns throws IndexOutOfRangeException.
	/// </summary>
	public FNGWordsData(string _line)
	{
		if(_line != null)
		{
			string[] column = _line.Split('\t');

			m_id			= ParseInt32(column, 0);
			m_word			= column[1];
			m_parts_f		= ParseBool(column, 2);
			m_name_f		= ParseBool(column, 3);
			m_message_f		= ParseBool(column, 4);
			m_active_f		= ParseBool(column, 5);
		}
	}
	
	public string Word
	{
		get{ return m_word; }
	}
	
	public bool PartsF
	{
		get{ return m_parts_f; }
	}

	public bool NameF
	{
		get{ return m_name_f; }
	}

	public bool MessageF
	{
		get{ return m_message_f; }
	}

	public bool ActiveF
	{
		get{ return m_active_f; }
	}
}

public class FArrayNGWordsData : FixArrayBase
{
	public FArrayNGWordsData()
	{
	}
	
	/// <summary>
	/// Returns null for an unknown id or for a stored object that is not an FNGWordsData.
	/// </summary>
	public FNGWordsData FindByID(int _id)
	{
		if(m_htData.ContainsKey(_id) == false){ return null; }
		return m_htData[_id] as FNGWordsData;
	}
	
	public string GetWord(int _id)
	{
		FNGWordsData data = FindByID(_id);
		if(data != null){ return data.Word; }
		return string.Empty;
	}
	
	public bool GetPartsF(int _id)
	{
		FNGWordsData data = FindByID(_id);
		if(data != null){ return data.PartsF; }
		return false;
	}
	
	public bool GetNameF(int _id)
	{
		FNGWordsData data = FindByID(_id);
		if(data != null){ return data.NameF; }
		return false;
	}

	public bool GetMessageF(int _id)
	{
		FNGWordsData data = FindByID(_id);
		if(data != null){ return data.MessageF; }
		return false;
	}

	public bool GetActiveF(int _id)
	{
		FNGWordsData data = FindByID(_id);
		if(data != null){ return data.ActiveF; }
		return false;
	}

	protected override FixBase CreateData(string _line)
	{
		return (new FNGWordsData(_line));
	}
}
