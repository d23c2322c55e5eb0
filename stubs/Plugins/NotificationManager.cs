// Stand-in for the push-notification plug-in NotificationManager: it accepts the request for a
// device token and never gets one, so GetDevToken returns an empty string.
public class NotificationManager
{
	private static NotificationManager s_instance;

	public static NotificationManager Instance
	{
		get
		{
			if (s_instance == null)
			{
				s_instance = new NotificationManager();
			}
			return s_instance;
		}
	}

	public void RequestDeviceToken() { }

	public string GetDevToken()
	{
		return string.Empty;
	}
}
