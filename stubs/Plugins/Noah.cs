// Stand-in for the Noah ad SDK (namespace NoahUnity: Noah, its banner and offer wall, and the handler
// interface). It accepts every call and reports no ad: no banner, no offer, no callback.
using UnityEngine;

namespace NoahUnity
{
	/// <summary>Implemented by the object that takes the SDK's callbacks by name.</summary>
	public interface NoahHandlerInterface
	{
	}

	public class Noah
	{
		public enum BannerSize
		{
			NORMAL_480_64,
		}

		public enum BannerEffect
		{
			BOTTOM,
		}

		public enum Orientation
		{
			PORTRAIT,
		}

		public enum ResultState
		{
			ERROR,
			SUCCESS,
			NETWORK_NOT_REACHABLE,
			BANNER_CLICK,
			NO_TARGET_OFFER,
			NO_VIEW_CONTROLLER,
			HAS_NO_ROOT_VIEW_CONTROLLER,
			NOT_ENOUGH_BALANCE,
			EXCEED_CONSUME_USER_USABLE_LIMIT,
		}

		private static Noah s_instance;

		public static Noah Instance
		{
			get
			{
				if (s_instance == null)
				{
					s_instance = new Noah();
				}
				return s_instance;
			}
		}

		/// <summary>The "result" number of a callback as a state; an unknown number is ERROR.</summary>
		public static ResultState ConvertResultState(int result)
		{
			if (System.Enum.IsDefined(typeof(ResultState), result))
			{
				return (ResultState)result;
			}
			return ResultState.ERROR;
		}

		public void SetDebugMode(bool debug) { }
		public void Connect(string consumerKey, string secretKey, string actionId) { }
		public void Suspend() { }
		public void Resume() { }
		public void Close() { }
		public void SetGUID(string guid) { }

		public bool GetBannerFlag() { return false; }
		public bool GetOfferFlag() { return false; }

		public Vector2 GetBannerSize(BannerSize size)
		{
			return new Vector2(480, 64);
		}

		public void SetBannerEffect(BannerEffect effect) { }
		public void ShowBannerView(BannerSize size, float x, float y) { }
		public void CloseBanner() { }
		public void Offer(string guid, Orientation orientation) { }
	}
}
