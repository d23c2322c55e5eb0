/*
 * Parses NPC rows of id, name, alias and still id from tab-separated lines and serves them by id,
 * falling back to empty strings or 0.
 */
using UnityEngine;

public class FNPCData : FixBase
{
	public FNPCData(string _line)
	{
		if(_line != null)
		{
			// Columns 1 and 2 are indexed directly, so a line needs at least three tab-separated
			// columns to avoid IndexOutOfRangeException.
			string[] column = _line.Split('\t');

			m_id			= ParseInt32(column, 0);
			m_name		= column[1];
			m_alias			= column[2];
			m_still_id			= ParseUInt16(column, 3);
		}
	}
	
	public string Name
	{
		get{ return m_name; }
	}
	
	public string Alias
	{
		get{ return m_alias; }
	}
	
	public ushort StillID
	{
		get{ return m_still_id; }
	}
	
	private ushort m_still_id = 0;
	private string m_name = string.Empty;
	private string m_alias = string.Empty;
}

public class FArrayNPCData : FixArrayBase
{
	public FArrayNPCData()
	{
	}
	
	public FNPCData FindByID(int _id)
	{
		if(m_htData.ContainsKey(_id) == false){ return null; }
		return m_htData[_id] as FNPCData;
	}
	
	public string GetName(int _id)
	{
		FNPCData data = FindByID(_id);
		if(data != null){ return data.Name; }
		return string.Empty;
	}
	
	public string GetAlias(int _id)
	{
		FNPCData data = FindByID(_id);
		if(data != null){ return data.Alias; }
		return string.Empty;
	}
	
	/// <summary>
	/// Returns 0 for an unknown id, the same value as a record whose still id column is 0.
	/// </summary>
	public ushort GetStillID(int _id)
	{
		FNPCData data = FindByID(_id);
		if(data != null){ return data.StillID; }
		return 0;
	}

	protected override FixBase CreateData(string _line)
	{
		return (new FNPCData(_line));
	}
}
