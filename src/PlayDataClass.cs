/*
 * Serializable data classes for Unity. They hold a guest's waypoints and facings, where guests and
 * hosts sit, the end point of a yandere exit, and the destinations of leaving guests.
 */
using UnityEngine;

/// <summary>
/// お客さんの移動する位置と方向のデータ.
/// </summary>
[System.Serializable]
public class GuestMovePos
{
	/// <summary>
	/// One waypoint: its position plus the facing used when arriving and when returning.
	/// </summary>
	public Vector2 PositonData = Vector2.zero;
	public CharaDirectionInType ComeDirection = CharaDirectionInType.FrontLeft;
	public CharaDirectionInType ReturnDirection = CharaDirectionInType.BackRight;
}

/// <summary>
/// お客さんの移動パターン
/// </summary>
[System.Serializable] 
public class GuestMovePattern
{
	/// <summary>
	/// 移動完了後、ホスト、ホステスが座る位置、方向
	/// </summary>
	public CharaDirectionInType SitdownDirection = CharaDirectionInType.FrontLeft;
	public Vector2 SitdownPositonData = Vector2.zero;
	public CharaPlacePosition PlacePosition;

	/// <summary>
	/// Guestがホストと一緒に逃げた時の移動終了位置
	/// </summary>
	public Vector2 YandereFinishPositionData;
	public CharaDirectionInType YandereFinishDirection;

	/// <summary>
	/// Starts as an empty array instead of null, so a pattern with no waypoints has length 0.
	/// </summary>
	public GuestMovePos[] MovePathPattern = new GuestMovePos[0];
}

/// <summary>
/// ホスト:ホステスが会計後に座る座標と方向
/// </summary>
[System.Serializable] 
public class HostSitdownPosition
{
	public CharaDirectionInType CharaDirection = CharaDirectionInType.FrontLeft;
	public Vector2 SitdownPositonData = Vector2.zero;
}

/// <summary>
/// お客さん退店時の移動先データ
/// </summary>
[System.Serializable] 
public class OutGuestMovePattern
{
	/// <summary>
	/// ホスト事前に退店するか、同伴での退店
	/// </summary>
	public Vector2 LeftPosition = Vector2.zero;
	/// <summary>
	/// Left and right targets for a guest who is leaving.
	/// </summary>
	public Vector2 RightPosition = Vector2.zero;
}
