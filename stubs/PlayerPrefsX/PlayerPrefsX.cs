// Stand-in for the PlayerPrefsX helper: a colour array kept in PlayerPrefs as one string of
// floats (r,g,b,a per colour).
using System.Globalization;
using System.Linq;
using UnityEngine;

public static class PlayerPrefsX
{
	public static bool SetColorArray(string key, Color[] colors) {
		PlayerPrefs.SetString(key, string.Join(";", colors.Select(c => string.Join(",", new[] { c.r, c.g, c.b, c.a }.Select(f => f.ToString("R", CultureInfo.InvariantCulture))))));
		return true;
	}
	public static Color[] GetColorArray(string key) {
		string s = PlayerPrefs.GetString(key);
		if (s.Length == 0) return new Color[0];
		return s.Split(';').Select(p => p.Split(',').Select(f => float.Parse(f, CultureInfo.InvariantCulture)).ToArray())
			.Select(f => new Color(f[0], f[1], f[2], f[3])).ToArray();
	}
}
