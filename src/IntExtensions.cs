/// <summary>
/// int拡張
/// </summary>
public static class IntExtensions {

	/// <summary>
	/// Left-padded with zeros, for example 7 gives "07".
	/// </summary>
	public static string ZeroFill(this int value, int digits = 2) {
		return value.ToString().PadLeft(digits, '0');
	}
}
