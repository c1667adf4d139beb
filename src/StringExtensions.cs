using System.Collections.Generic;
using System.Globalization;

/// <summary>
/// string拡張
/// </summary>
public static class StringExtensions {

	private static readonly string[] units = { "", "万", "亿", "兆", "京" };

	/// <summary>
	/// A number for display: 1234567 gives "1,234,567", or with isUnit "123万4567".
	/// </summary>
	public static string JpDigit(this string number, bool isUnit = false) {
		string sign = number.StartsWith("-") ? "-" : "";
		ulong value;
		if (!ulong.TryParse(number.TrimStart('-'), out value)) {
			return number;
		}
		if (!isUnit || value == 0) {
			return sign + value.ToString("#,0", CultureInfo.InvariantCulture);
		}
		string text = "";
		for (int i = 0; value > 0; i++, value /= 10000) {
			if (value % 10000 != 0) {
				text = (value % 10000).ToString() + units[i] + text;
			}
		}
		return sign + text;
	}

	/// <summary>
	/// Pieces of count characters, for example "0042" by 1 gives "0","0","4","2". With isFromEnd
	/// the pieces are cut from the end, so a short one comes first.
	/// </summary>
	public static string[] SubstringAtCountRetString(this string text, int count, bool isFromEnd = false) {
		List<string> pieces = new List<string>();
		int i = isFromEnd ? text.Length % count : 0;
		if (i > 0) {
			pieces.Add(text.Substring(0, i));
		}
		for (; i < text.Length; i += count) {
			pieces.Add(text.Substring(i, System.Math.Min(count, text.Length - i)));
		}
		return pieces.ToArray();
	}
}
