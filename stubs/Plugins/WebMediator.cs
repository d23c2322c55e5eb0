// Stand-in for the web view plug-in WebMediator. No page is fetched: it keeps the address it was
// asked to show and whether it is visible, and adds the line
// "webview <address> visible|hidden" to the engine stand-in's `show` output. With no page there
// are no messages from one.
using System;
using System.Collections;
using UnityEngine;

public static class WebMediator
{
	/// <summary>
	/// A message a page sends by opening an address such as "scheme://host/path?key=value":
	/// path ("/path") and the query arguments, unescaped.
	/// </summary>
	public class WebMediatorMessage
	{
		public string path;
		public Hashtable args = new Hashtable();

		public WebMediatorMessage(string message)
		{
			string rest = message;
			int query = rest.IndexOf('?');
			if (query >= 0)
			{
				foreach (string pair in rest.Substring(query + 1).Split('&'))
				{
					if (pair.Length == 0) continue;
					int eq = pair.IndexOf('=');
					string key = eq >= 0 ? pair.Substring(0, eq) : pair;
					string value = eq >= 0 ? pair.Substring(eq + 1) : string.Empty;
					args[Uri.UnescapeDataString(key)] = Uri.UnescapeDataString(value.Replace('+', ' '));
				}
				rest = rest.Substring(0, query);
			}
			int scheme = rest.IndexOf("://");
			if (scheme >= 0)
			{
				rest = rest.Substring(scheme + 3);
				int slash = rest.IndexOf('/');
				rest = slash >= 0 ? rest.Substring(slash) : "/";
			}
			else if (rest.IndexOf(':') >= 0)
			{
				rest = rest.Substring(rest.IndexOf(':') + 1);
			}
			path = rest;
		}
	}

	private static string s_url;
	private static bool s_visible;
	private static readonly Func<string> s_showLine = () =>
		"webview " + (s_url ?? "none") + " " + (s_visible ? "visible" : "hidden");

	public static void Install()
	{
		Register();
	}

	public static void LoadUrl(string url)
	{
		Register();
		s_url = url;
	}

	/// <summary>The view's place on the screen: nothing is drawn, so it is not kept.</summary>
	public static void SetMargin(int left, int top, int right, int bottom)
	{
	}

	public static void Show()
	{
		Register();
		s_visible = true;
	}

	public static void Hide()
	{
		s_visible = false;
	}

	public static bool IsVisible()
	{
		return s_visible;
	}

	/// <summary>No page is loaded, so none fails.</summary>
	public static bool bGetErrorPageFlag()
	{
		return false;
	}

	/// <summary>The next message from the page, or null: with no page there are none.</summary>
	public static string PollMessage()
	{
		return null;
	}

	private static void Register()
	{
		if (!Host.ShowExtras.Contains(s_showLine))
		{
			Host.ShowExtras.Add(s_showLine);
		}
	}
}
