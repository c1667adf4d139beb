using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// CSVの読込. Rows by line, cells by comma; a short row's missing cells are empty.
/// </summary>
public static class MyCSV {

	/// <summary>
	/// With isDeleteHeader false the header row stays as row 0, for callers that skip it themselves.
	/// </summary>
	public static string[,] CSVLoad(ref TextAsset csvFile, bool isDeleteHeader = true) {
		List<string[]> rows = new List<string[]>();
		foreach (string line in csvFile.text.Replace("\r", "").Split('\n')) {
			if (line.Length > 0) {
				rows.Add(line.Split(','));
			}
		}
		if (isDeleteHeader && rows.Count > 0) {
			rows.RemoveAt(0);
		}

		int columns = 0;
		foreach (string[] row in rows) {
			columns = Math.Max(columns, row.Length);
		}
		string[,] texts = new string[rows.Count, columns];
		for (int i = 0; i < rows.Count; i++) {
			for (int j = 0; j < columns; j++) {
				texts[i, j] = j < rows[i].Length ? rows[i][j] : "";
			}
		}
		return texts;
	}

	/// <summary>
	/// The mark becomes a line break, for example "a@b" with '@' gives "a\nb".
	/// </summary>
	public static string _TextReplacement(string text, char mark) {
		return text.Replace(mark, '\n');
	}
}
