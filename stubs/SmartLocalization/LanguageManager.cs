// Stand-in for SmartLocalization's LanguageManager: the supported languages are English and
// Czech; the device's language is the system's UI language.
using System;
using System.Globalization;
using UnityEngine;

namespace SmartLocalization
{
	public class SmartCultureInfo
	{
		public readonly string languageCode;

		internal SmartCultureInfo(string languageCode) { this.languageCode = languageCode; }
	}

	public class LanguageManager : MonoBehaviour
	{
		static readonly string[] Supported = { "en", "cs" };
		static LanguageManager _instance;
		static bool _dontDestroyOnLoad;

		public static LanguageManager Instance
		{
			get
			{
				if (_instance == null)
				{
					var go = new GameObject("LanguageManager");
					if (_dontDestroyOnLoad)
						DontDestroyOnLoad(go);
					_instance = go.AddComponent<LanguageManager>();
				}
				return _instance;
			}
		}

		public static void SetDontDestroyOnLoad()
		{
			_dontDestroyOnLoad = true;
			if (_instance != null)
				DontDestroyOnLoad(_instance.gameObject);
		}

		public SmartCultureInfo GetDeviceCultureIfSupported()
		{
			var code = CultureInfo.CurrentUICulture.TwoLetterISOLanguageName;
			return Array.IndexOf(Supported, code) >= 0 ? new SmartCultureInfo(code) : null;
		}

		/// <summary>
		/// Only writes the language code to the output, whereas SmartLocalization's ChangeLanguage
		/// loads that language's texts.
		/// </summary>
		public void ChangeLanguage(SmartCultureInfo culture)
		{
			Host.Out.WriteLine("language: " + culture.languageCode);
		}
	}
}
