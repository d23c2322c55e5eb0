/*
 * Turns one tab-separated text row into an FDicOniData record holding an id, a ushort progression
 * value and a folder string. FArrayDicOniData looks these records up by id and returns 0 or an
 * empty string when the id is absent.
 */
using UnityEngine;

public class FDicOniData : FixBase
{
	private ushort  m_progression = 0;
	private string  m_folder = string.Empty;

	public FDicOniData(string _line)
	{
		if (_line != null)
		{
			string[] line = _line.Split('\t');
			m_id = ParseInt32(line, 0);
			m_progression = ParseUInt16(line, 1);
			// The folder is copied verbatim from the third field, so a row with fewer than three
			// fields throws IndexOutOfRangeException here.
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

public class FArrayDicOniData : FixArrayBase
{

	public FArrayDicOniData()
	{
	}

	public FDicOniData FindByID(int _id)
	{
		if(!m_htData.ContainsKey(_id))return null;
		return m_htData[_id] as FDicOniData;
	}
	
	public ushort GetProgression(int _id)
	{
		FDicOniData data = FindByID(_id);
		if(data != null)return data.Progression;
		return 0;
	}
	
	public string GetFolder(int _id)
	{
		FDicOniData data = FindByID(_id);
		if(data != null)return data.Folder;
		return string.Empty;
	}
	
	protected override FixBase CreateData(string _line)
	{
		return new FDicOniData(_line);
	}
}
