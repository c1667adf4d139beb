/*
 * Plain data for one service unit. A ServiceState carries an ID, combination type and tap area,
 * its ServiceData entries (guest, seat, element, assigned host) and a SaleData. The SaleData holds
 * prices and orders, and each order lists OrderProductData items. The parameterised constructors
 * create these lists empty, so entries can be added without null checks.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 小分類データ.
/// </summary>
public class ServiceState
{
	public int ID = 0;
	public CombiType CType = CombiType.None;
	public bool IsEnd = false;
	public bool IsAccount = false;
	public GameObject TapArea = null;
	public List<ServiceData> listSeviceData = null;
	public SaleData Sale = null;

	/// <summary>
	/// IsAccount is not set here, so a new state starts with both IsEnd and IsAccount false.
	/// </summary>
	public ServiceState(int _id, CombiType _cType, GameObject _tapArea)
	{
		ID = _id;
		CType = _cType;
		IsEnd = false;
		TapArea = _tapArea;
		listSeviceData = new List<ServiceData>();
		Sale = new SaleData ();
	}
}
/// <summary>
/// サービスの情報.
/// </summary>
public class ServiceData
{
	#region メンバー変数
	/// <summary>
	/// ゲストデータテーブルID.
	/// </summary>
	public int GuestID = 0;
	/// <summary>
	/// ゲストオブジェクトデータ.
	/// </summary>
	public GameObject GuestObj = null;
	/// <summary>
	/// おきゃくさんのエレメント数値.
	/// </summary>
	public int ElementNum = 0;
	/// <summary>
	/// 座席ID.
	/// </summary>
	public int SeatID = 0;

	/// <summary>
	/// おきゃくさんが着席しているか.
	/// </summary>
	public bool SitFlg = false;

	/// <summary>
	/// ホストデータテーブルID.
	/// </summary>
	public int HostID = 0;

	/// <summary>
	/// ホストオブジェクトデータ.
	/// </summary>
	public GameObject HostObj = null;
	#endregion

	#region メソッド
	public ServiceData()
	{
		
	}
		
	/// <summary>
	/// A service built here always starts unseated with no host, meaning HostID 0 and HostObj null.
	/// </summary>
	public ServiceData(int _guestID, int _seatID, int _elementNum, GameObject _guestObj = null)
	{
		GuestID = _guestID;
		GuestObj = _guestObj;
		SeatID = _seatID;
		ElementNum = _elementNum;
		SitFlg = false;
		HostID = 0;
		HostObj = null;
	}
	#endregion
}
//-------------------------------------------------------------------------------
/// <summary>
/// 売上の情報.
/// </summary>
public class SaleData
{
	public List<OrderData> listOrder = null;
	public bool IsFirst = false;
	public int HostChargePrice = 0;
	public int RegularPrice = 0;
	public int AddScamPrice = 0;

	/// <summary>
	/// HostChargePrice is not reset here; it keeps its initial value of 0.
	/// </summary>
	public SaleData()
	{
		listOrder = new List<OrderData> ();
		IsFirst = false;
		RegularPrice = 0;
		AddScamPrice = 0;
	}
}
//-------------------------------------------------------------------------------
/// <summary>
/// 注文の情報.
/// </summary>
public class OrderData
{
	public bool IsEnd = false;
	public int RegularPrice = 0;
	public List<OrderProductData> listProduct = null;

	public OrderData()
	{
		listProduct = new List<OrderProductData> ();
	}
}
//-------------------------------------------------------------------------------
/// <summary>
/// 注文商品データ
/// </summary>
public class OrderProductData
{
	public PurchaseType ProductType = PurchaseType.Drink;
	public int ProductID = 0;
	public int OrderNum = 0;
	public int SellNum = 0;

	public OrderProductData() {
	}

	/// <summary>
	/// A product built from a type and an id counts as one order with none sold. Calling
	/// AddOrderNum twice after that makes OrderNum 3.
	/// </summary>
	public OrderProductData(PurchaseType _type, int _id) {
		this.ProductType = _type;
		ProductID = _id;
		OrderNum = 1;
		SellNum = 0;
	}

	/// <summary>
	/// The _buyNum argument is stored in SellNum.
	/// </summary>
	public void SetData(PurchaseType _type, int _id,int _orderNum,int _buyNum) {
		this.ProductType = _type;
		ProductID = _id;
		OrderNum = _orderNum;
		SellNum = _buyNum;
	}

	public void AddOrderNum() {
		OrderNum++;
	}
}
