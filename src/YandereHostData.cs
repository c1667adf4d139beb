using UnityEngine;

/// <summary>
/// ヤンデレ状態のホストと席の対応データ
/// </summary>
public class YandereHostData {

	/// <summary>席ID</summary>
	public int SeatID;
	/// <summary>ホストID</summary>
	public int HostID;
}
