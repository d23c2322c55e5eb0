/// <summary>
/// Request payloads for job and area commands, all deriving from JSONPack; the two command types
/// carry no fields, each other type passes one ushort ID, and the two job types add a byte
/// m_recovery_f.
/// </summary>
public class S_SEND_JOB_COMMAND_DATA : JSONPack
{
};

public class S_SEND_SPECIAL_COMMAND_DATA : JSONPack
{
};

public class S_SEND_TERRITORY_DATA : JSONPack
{
	public ushort m_territory_id;
};

public class S_SEND_AREA_DATA : JSONPack
{
	public ushort m_area_id;
};

public class S_SEND_JOB_DATA : JSONPack
{
	public ushort m_job_id;
	public byte m_recovery_f;
};

public class S_SEND_SPECIAL_AREA_DATA : JSONPack
{
	public ushort m_special_area_id;
};

public class S_SEND_SPECIAL_JOB_DATA : JSONPack
{
	public ushort m_special_job_id;
	public byte m_recovery_f;
};

public class S_SEND_EVENT_AREA_DATA : JSONPack
{
	public ushort m_event_area_id;
};
