using System.Globalization;
using UnityEngine;

/// <summary>
/// The language for translated text: the saved choice, else the system's.
/// </summary>
public static class Languages
{
	public static string Current;

	public static void Init ()
	{
		Current = PlayerPrefs.GetString ("Language", CultureInfo.CurrentUICulture.TwoLetterISOLanguageName);
	}
}
