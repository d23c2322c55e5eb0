// Stand-in for the ad-tracking plug-in FoxManager: it accepts the calls and reports nothing.
public class FoxManager
{
	/// <summary>The events the game reports: login, tutorial cleared, a purchase.</summary>
	public enum ProcessType
	{
		TYPE_LOGIN,
		TYPE_TUTORIAL_CLEAR,
		TYPE_PURCHASE,
	}

	private static FoxManager s_instance;

	public static FoxManager Instance
	{
		get
		{
			if (s_instance == null)
			{
				s_instance = new FoxManager();
			}
			return s_instance;
		}
	}

	public void Init() { }

	/// <summary>The event reported for buying the charge table's item chargeId.</summary>
	public ProcessType GetProcessType(byte chargeId)
	{
		return ProcessType.TYPE_PURCHASE;
	}

	public void Request(ProcessType type) { }
}
