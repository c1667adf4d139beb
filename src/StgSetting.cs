using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// ゲームシーンのキャラ関連設定クラス
/// </summary>
public class StgSetting : MonoBehaviour {

	/// <summary>
	/// （計算式要調整）
	/// 客の泡出現時の入店確率の計算倍率。低いほど入店確率は下がる。
	/// 基準：QユーザーのID・人数・人気度、泡１～３ｘ５、泡４～６ｘ７、泡７ｘ１０
	/// </summary>
	public float BubbleCalc;

	/// <summary>
	/// Attribute placed before the doc comment still applies to InRate.
	/// </summary>
	[Range(1,100)]
	/// <summary>
	/// 客の一人客のフラグ　ナンパの結果に+するもの1人客(一人で入店、二人で入店(三人で入店)x 何個か選択肢のうち、基本一人客
	/// </summary>
	public int InRate;

	/// <summary>
	/// （対象外）客の1人客のフラグ消失　ナンパの結果で-するもの
	/// </summary>
	public int InSoloRate;

	/// <summary>
	/// （対象外）客の2人客のフラグ　ナンパの結果で+するもの
	/// </summary>
	public int InDuoRate;

	/// <summary>
	/// （対象外）客の3人客のフラグ　ナンパの結果で+するもの
	/// </summary>
	public int InTrioRate;

	/// <summary>
	/// Upper bound of the guest IDs filled in by Awake, not a spawn count that varies.
	/// </summary>
	[Range(1,15)]
	/// <summary>
	/// 1ステージあたりに出現する客の数。現在はステージ毎に15体固定
	/// </summary>
	public int AppearLastGuestID;

	[EasyEditor.BeginHorizontal]
	/// <summary>
	/// 客の最短入店間隔
	/// </summary>
	public float GuestCreateIntervalMin;
	/// <summary>
	/// 客の最長入店間隔
	/// </summary>
	[EasyEditor.EndHorizontal]	
	public float GuestCreateIntervalMax;

	/// <summary>
	/// ゲームに出現するゲストのID番号格納用
	/// </summary>
	[HideInInspector] public List<int> ListGuestID = new List<int>();

	[EasyEditor.Inspector(group = "Position Data")]
	/// <summary>
	/// 入店位置と退店位置の原点座標
	/// </summary>
	public Vector2 startEndPosition = Vector2.zero;
	public Vector2 leaveDoorWaitPosition = Vector2.zero;

	public GuestMovePattern[] InGuestMovePatterns = new GuestMovePattern[0];
	public string[] TwoSeatCombi = new string[0];
	public string[] ThreeSeatCombi = new string[0];
	public HostSitdownPosition[] HostSitdownPositions = new HostSitdownPosition[0];

	/// <summary>
	/// 起動時に実行
	/// 客の最後尾ID（入店する数）から番号を格納しておく
	/// </summary>
	void Awake () {
		// IDs are 1-based, 1..AppearLastGuestID. For example, 15 yields 1 to 15.
		for(int i=1; i <= AppearLastGuestID; i++){
			ListGuestID.Add(i);
		}
	}
}
