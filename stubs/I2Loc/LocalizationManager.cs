// Small working replacement for I2 Localization's LocalizationManager, written for this project: reads the terms file src/Resources/I2Terms.csv (plain CSV, no quoting: header "Term,English,<languages>", then a term a row).
// The chosen language is kept in PlayerPrefs under "I2 Language" and read back on the first use after a start.
using System.Collections.Generic;
using UnityEngine;

namespace I2.Loc {
	public static class LocalizationManager {
		const string TermsFile = "I2Terms";
		const string DefaultLanguage = "English";
		const string LanguageKey = "I2 Language";
		static List<string> languages;
		static Dictionary<string, string[]> terms;
		static string currentLanguage;

		public static string CurrentLanguage {
			get {
				if (currentLanguage == null) {
					string saved = PlayerPrefs.GetString(LanguageKey, DefaultLanguage);
					currentLanguage = HasLanguage(saved) ? saved : DefaultLanguage;
				}
				return currentLanguage;
			}
			set {
				if (!HasLanguage(value)) return;
				currentLanguage = value;
				PlayerPrefs.SetString(LanguageKey, value);
			}
		}

		public static bool HasLanguage(string language) {
			Load();
			return language != null && languages.Contains(language);
		}

		// The term's text in the current language, else in English, else the term itself.
		public static string GetTermTranslation(string term) {
			Load();
			string[] row;
			if (term == null || !terms.TryGetValue(term, out row)) return term;
			string text = Cell(row, languages.IndexOf(CurrentLanguage));
			if (string.IsNullOrEmpty(text)) text = Cell(row, languages.IndexOf(DefaultLanguage));
			return string.IsNullOrEmpty(text) ? term : text;
		}

		static string Cell(string[] row, int language) {
			return language >= 0 && language + 1 < row.Length ? row[language + 1] : null;
		}

		static void Load() {
			if (terms != null) return;
			languages = new List<string> { DefaultLanguage };
			terms = new Dictionary<string, string[]>();
			TextAsset file = Resources.Load(TermsFile) as TextAsset;
			if (file == null) {
				Debug.LogWarning("LocalizationManager: terms file " + TermsFile + " not found");
				return;
			}
			string[] lines = file.text.TrimStart('\uFEFF').Replace("\r", "").Split('\n');
			if (lines.Length == 0) return;
			string[] header = lines[0].Split(',');
			languages = new List<string>();
			for (int i = 1; i < header.Length; i++) languages.Add(header[i].Trim());
			for (int i = 1; i < lines.Length; i++) {
				if (lines[i].Trim().Length == 0) continue;
				string[] row = lines[i].Split(',');
				terms[row[0].Trim()] = row;
			}
		}
	}
}
