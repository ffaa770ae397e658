using System.Collections.Generic;
using System.IO;
using System.Text;

namespace GalleNo.FoodTruck
{
	/// <summary>
	/// The texts of one language, read from the tab-separated text table: a header row, then a
	/// key and one column per language in BMUserCareer.BMLanguageType order.
	/// </summary>
	public static class BMLanguagePack
	{
		private static Dictionary<string, string> texts = new Dictionary<string, string>();

		/// <summary>
		/// Replaces the kept texts with the given language's column. The two characters \n in a
		/// cell become a line break.
		/// </summary>
		public static void Create(Stream stream, int languageId)
		{
			texts = new Dictionary<string, string>();
			string all;
			using (StreamReader reader = new StreamReader(stream, Encoding.UTF8)) {
				all = reader.ReadToEnd();
			}
			string[] lines = all.Split('\n');
			for (int i = 1; i < lines.Length; i++) {
				string[] cells = lines[i].TrimEnd('\r').Split('\t');
				if (cells[0].Length == 0 || languageId + 1 >= cells.Length)
					continue;
				texts[cells[0]] = cells[languageId + 1].Replace("\\n", "\n");
			}
		}

		/// <summary>
		/// The text for the id, or the id itself when the table has no such key.
		/// </summary>
		public static string GetTranslatedString(string id)
		{
			string text;
			if (id != null && texts.TryGetValue(id, out text))
				return text;
			return id ?? "";
		}
	}
}
