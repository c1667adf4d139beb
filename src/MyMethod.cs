using System;

/// <summary>
/// 汎用メソッド
/// </summary>
public static class MyMethod {

	public static bool IsEmpty(this string text) {
		return string.IsNullOrEmpty(text);
	}

	public static bool IsEmpty(this int value) {
		return value == 0;
	}

	/// <summary>
	/// The enum value of that name, for example "Drink".
	/// </summary>
	public static T FromKeyToEnum<T>(this string key) {
		return (T)Enum.Parse(typeof(T), key);
	}

	public static T FromIntToEnum<T>(int value) {
		return (T)Enum.ToObject(typeof(T), value);
	}
}
