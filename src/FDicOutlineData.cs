/*
 * Parses tab-separated rows into FDicOutlineData records: an id in field 0, a ushort progression
 * in field 1 and a raw folder string in field 2. FArrayDicOutlineData finds them by id and answers
 * 0 or an empty string for ids it doesn't hold.
 */
using UnityEngine;

public class FDicOutlineData : FixBase
{
	private ushort  m_progression = 0;
	private string  m_folder = string.Empty;

	public FDicOutlineData(string _line)
	{
		if (_line != null)
		{
			string[] line = _line.Split('\t');
			m_id = ParseInt32(line, 0);
			m_progression = ParseUInt16(line, 1);
			m_folder = line[2];
		}
	}

	public ushort Progression
	{
		get {return m_progression;}
	}
	
	public string Folder
	{
		get {return m_folder;}
	}
}

public class FArrayDicOutlineData : FixArrayBase
{

	public FArrayDicOutlineData()
	{
	}

	public FDicOutlineData FindByID(int _id)
	{
		if(!m_htData.ContainsKey(_id))return null;
		// The as cast also gives null for an entry of another type, and the getters treat that the
		// same as a missing id.
		return m_htData[_id] as FDicOutlineData;
	}
	
	public ushort GetProgression(int _id)
	{
		FDicOutlineData data = FindByID(_id);
		if(data != null)return data.Progression;
		return 0;
	}
	
	public string GetFolder(int _id)
	{
		FDicOutlineData data = FindByID(_id);
		if(data != null)return data.Folder;
		return string.Empty;
	}
	
	protected override FixBase CreateData(string _line)
	{
		return new FDicOutlineData(_line);
	}
}
