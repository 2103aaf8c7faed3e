// Stand-in for the I2 Localization plug-in: terms are read from the game's own term table
// (Localization.tsv, shipped from src/ beside the program: a Key column, then one column per
// language, the first being the fallback). A term without text in the current language shows its
// fallback text; a term that the table lacks comes back as the term itself.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace I2.Loc
{
	public static class LocalizationManager
	{
		static Dictionary<string, string[]> terms;
		static string[] languages;
		static string current = "English";

		public static string CurrentLanguage {
			get { return current; }
			set {
				current = value;
				foreach (GameObject go in EngineLoop.Objects)
					foreach (Localize l in go.GetComponents<Localize>()) l.OnLocalize();
			}
		}

		static void Load() {
			terms = new Dictionary<string, string[]>();
			string path = Path.Combine(AppContext.BaseDirectory, "Localization.tsv");
			if (!File.Exists(path)) { languages = new string[0]; return; }
			string[] lines = File.ReadAllLines(path);
			string[] head = lines[0].Split('\t');
			languages = new string[head.Length - 1];
			Array.Copy(head, 1, languages, 0, languages.Length);
			for (int i = 1; i < lines.Length; i++) {
				string[] cols = lines[i].Split('\t');
				if (cols[0].Length > 0) terms[cols[0]] = cols;
			}
		}

		public static string GetTranslation(string term) {
			if (term == null) return null;
			if (terms == null) Load();
			string[] row;
			int col = Array.IndexOf(languages, current) + 1;
			if (!terms.TryGetValue(term, out row)) return term;
			if (col <= 0 || col >= row.Length || row[col].Length == 0) col = 1;
			return row.Length > col ? row[col].Replace("\\n", "\n") : term;
		}
	}

	public static class ScriptLocalization
	{
		public static string Get(string term) { return LocalizationManager.GetTranslation(term); }
		public static string Get(string term, bool fixForRTL) { return LocalizationManager.GetTranslation(term); }
	}

	/// <summary>Shows its term's translation on the label of its object.</summary>
	public class Localize : MonoBehaviour
	{
		public string Term;
		public void SetTerm(string primary, string secondary) {
			if (primary != null) Term = primary;
			OnLocalize();
		}
		void OnEnable() { OnLocalize(); }
		internal void OnLocalize() {
			if (!enabled || string.IsNullOrEmpty(Term)) return;
			UILabel label = GetComponent<UILabel>();
			if (label != null) label.text = LocalizationManager.GetTranslation(Term);
		}
	}
}
