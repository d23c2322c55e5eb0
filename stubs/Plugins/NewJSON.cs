// Stand-in for NewJSON, the JSON decoder shipped with the Noah ad SDK. It parses with LitJson and
// returns objects as Hashtable, arrays as ArrayList, numbers as double, and null for text that is
// not JSON.
using System.Collections;
using LitJson;

public static class NewJSON
{
	public static object JsonDecode(string json)
	{
		if (json == null)
		{
			return null;
		}
		try
		{
			return Convert(JsonMapper.ToObject(json));
		}
		catch (JsonException)
		{
			return null;
		}
	}

	private static object Convert(JsonData data)
	{
		if (data == null)
		{
			return null;
		}
		if (data.IsObject)
		{
			Hashtable table = new Hashtable();
			foreach (string key in data.Keys)
			{
				table[key] = Convert(data[key]);
			}
			return table;
		}
		if (data.IsArray)
		{
			ArrayList list = new ArrayList();
			for (int i = 0; i < data.Count; i++)
			{
				list.Add(Convert(data[i]));
			}
			return list;
		}
		if (data.IsString)
		{
			return (string)data;
		}
		if (data.IsBoolean)
		{
			return (bool)data;
		}
		if (data.IsInt)
		{
			return (double)(int)data;
		}
		if (data.IsLong)
		{
			return (double)(long)data;
		}
		return (double)data;
	}
}
