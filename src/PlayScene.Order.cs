/*
 * Runs the order cycle of a seated table and the tutorial steps shown during play. The first host
 * seating calls StartOrderMenu, which makes the table tappable; a tap reaches OpenOrder,
 * createOrder builds a random order from the released products, and a host cut-in may play before
 * OpenOrderExec shows the order panel with scaled time frozen. Each served item moves stock into
 * the order's price until nothing is servable or the panel is closed. CloseOrder then adds the
 * order to the table's RegularPrice and schedules the next tap after _orderIntervalBase.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using Object = UnityEngine.Object;
using System.Linq;
using DG.Tweening;

public partial class PlayScene
{
	/// <summary>
	/// Multiplier on the stage's entry rate in bubble mode, floored in genGuest; InRate 40 with 1.5
	/// lets groups enter on rolls up to 60.
	/// </summary>
	[SerializeField, Range (1f, 100f)]
	private float _bubbleInUpRate = 1f;
	[SerializeField, Range (1f, 100f)]
	private float _bubbleOrderUpRate = 1f;
	/// <summary>
	/// Item flash spawned after a Whine item's cut-in; setAcountContent fades it out and clears it
	/// on Success or Fail.
	/// </summary>
	private GameObject itemUseFlash = null;
	/// <summary>
	/// Item number kept between itemUseCutInEnd and ItemUseCutInEndFadeOutEnd; 0 when none.
	/// </summary>
	private int itemCutInEndItemNum = 0;

	//警察の動画広告確率
	[SerializeField, EasyEditor.Inspector(group = "Police Content"), Range (0, 100)]
	private int policeMovieAdRate;

	//===============================================================
	// StartOrderMenu（注文表示の開始）
	//===============================================================
	public void StartOrderMenu (int _listID)
	{
		// Only a table that has not ordered yet is scheduled, after a zero wait; later orders are
		// scheduled by CloseOrder. A missing table logs an error and stops.
		ServiceState _serviceState = getServiceState (_listID);
		if (_serviceState == null) {
			Debug.LogError ("ERROR : Not Service Data!");
			return;
		}

		float _waitTime = 0f;

		// 初回注文済みの場合は何もしない
		SaleData _sData = getSaleData (_listID);
		if (_sData.IsFirst) {
			return;
		}

		StartCoroutine (ieOrderExec (_listID, _waitTime));
	}

	//===============================================================
	// ieOrderExec（注文可能状態にする）
	//===============================================================
	IEnumerator ieOrderExec (int _listID, float _waitTime)
	{
		// The table is looked up before the wait; after it, a table that is gone or whose service
		// already ended is left alone.
		ServiceState _serviceState = getServiceState (_listID);
		yield return new WaitForSeconds (_waitTime);

		// 接客終了済みの場合は何もしない
		if (_serviceState == null || _serviceState.IsEnd) {
			yield break;
		}

		SetTapSeatAreaButton (_listID, true);

		// 牛郎選択中はタップできないようにする
		if (SelectHostID != 0) {
			// While a host icon is picked, seat taps stay off; chgSelectHostIcon turns this
			// collider back on at deselect because the tip icon is showing.
			_serviceState.TapArea.GetComponent<BoxCollider> ().enabled = false;
		}
	}

	//===============================================================
	// OpenOrder（注文開始）
	//===============================================================
	public void OpenOrder (int _listID)
	{
		// _openOrderListID is set first, since OpenAccount, createOrder and OpenOrderExec all find
		// the table through it.
		_openOrderListID = _listID;

		// 接客終了状態かを判定
		ServiceState _serviceState = getServiceState (_openOrderListID);
		if (_serviceState.IsEnd) {
			OpenAccount ();
			return;
		}

		// 選択中の牛郎アイコンを解除
		if (SelectHostID != 0) {
			SelectHostIcon (SelectHostID);
		}
		MyAudioManager.IS.Play ("SE_button");
		// UI buttons stay locked until OpenOrderExec or the cut-in chain finishes.
		MyButtonManager.IS.SetUseState (false, MyButtonType.UI);

		// 注文開始と演出
		SetTapSeatAreaButton (_openOrderListID, false);

		// 注文カットイン
		bool _hostCutInFlg = false;
		// createOrder sets _hostCutInFlg when it adds a new drink line with ID 8 or more; the
		// cut-in then plays first and cutinHostEnd calls OpenOrderExec.
		createOrder (_openOrderListID, ref _hostCutInFlg);

		// サービス停止状態にする
		if (_hostCutInFlg) {
			// Only the first seated host at the table gets the cut-in.
			foreach (ServiceData _sd in _serviceState.listSeviceData) {
				if (_sd.HostID != 0) {
					// カットイン参照
					cutinHost (_sd.HostID);
					break;
				}
			}
		} else {
			OpenOrderExec ();
		}
	}

	//===============================================================
	// カットイン後の注文処理
	//===============================================================
	public void OpenOrderExec ()
	{
		// 注文できる状態
		OrderData _orderData = getOrderData (_openOrderListID, false);

		// 注文案内を対応分作成する
		foreach (var _item in _orderData.listProduct.Select((val, index) => new { val, index })) 
		{
			// Builds one row per line of the open order, passing the line's index as the argument
			// of its OrderOfferProduct button.
			orderProductListSetting (_item.val, _item.index);
		}

		// 初回のバナー表示時は、売上が発生していないので初期の基礎データで作成する。
		SaleData _sData = getSaleData (_openOrderListID);
		// The total is charge plus the table's earlier RegularPrice plus this order's price, the
		// same sum OrderOfferProduct rewrites as items are served.
		_orderPanel.transform.FindChild ("LabelTotalPrice").GetComponent<UILabel> ().text = (_sData.HostChargePrice + _sData.RegularPrice + _orderData.RegularPrice).ToString ().JpDigit ();
		_orderPanel.transform.FindChild ("LabelTotalPrice").gameObject.SetActive (true);

		// 注文表示
		_orderPanel.SetActive (true);
		MyButtonManager.IS.SetUseState (true, MyButtonType.Game);

		// サービス停止状態にする
		Time.timeScale = 0f;

		// Time stays frozen while the panel is open; CloseOrder restarts it, and closing the
		// OrderOffer tutorial freezes it again.
		if (!ChkTutorialState ("OrderOffer")) 
		{
			OpenTutoriai ("OrderOffer");
		}
	}
	//===============================================================
	// CloseOrder（注文を終了する、キャンセル時）
	//===============================================================
	public void CloseOrderCancel ()
	{
		// Cancel button entry; it differs from a normal close only in the sound, and items served
		// before cancelling still count.
		CloseOrder (true);
	}

	//===============================================================
	// CloseOrder（注文を終了する）
	//===============================================================
	public void CloseOrder (bool _isCancel = false)
	{
		// 動き再開
		Time.timeScale = 1f;

		// 注文の表示をオフにする
		_orderPanel.SetActive (false);

		// UIGridを再作成可能にする
		_orderPanel.transform.FindChild ("Grid").gameObject.GetComponent<UIGrid> ().enabled = true;

		// Gridの中身を破棄
		GameObject _grid = _orderPanel.transform.FindChild ("Grid").gameObject;
		// Rows are destroyed so the next order starts with an empty grid; UIGrid was re-enabled
		// just above so it lays out the next set.
		foreach (Transform _t in _grid.transform) {
			Destroy (_t.gameObject);
		}
		_grid = null;

		// メモリ解放
		Resources.UnloadUnusedAssets ();
		
		// 席無効状態を解除する
		ServiceState _serviceState = getServiceState (_openOrderListID);
		
		// 次の注文開始まで待機
		// Schedules the next order after the interval.
		StartCoroutine (ieOrderExec (_openOrderListID, _orderIntervalBase));

		// 注文状態を終了状態にする
		OrderData _orderData = getOrderData (_openOrderListID, false);
		// The open order is found before it is marked ended, and the coroutine above already holds
		// the table ID, so clearing _openOrderListID below affects neither.
		_orderData.IsEnd = true;

		// SaleDataを更新
		SaleData _sData = getSaleData (_openOrderListID);
		// The finished order's price moves into the table's RegularPrice, which the bill and
		// getDayEarning read.
		_sData.RegularPrice += _orderData.RegularPrice;

		// ID参照をオフに
		_openOrderListID = 0;

		// SE
		if (_isCancel) {
			MyAudioManager.IS.Play ("SE_cancel");
		} else {
			MyAudioManager.IS.Play ("SE_regi");
		}
		MyButtonManager.IS.SetUseState (true);

	}

	//===============================================================
	// orderProductListSetting（注文書に商品詳細をセットする）
	//===============================================================
	private void orderProductListSetting (OrderProductData _orderProduct, int _index)
	{
		// Each row is named product type plus zero-filled ID; OrderOfferProduct and
		// setOrderProductListStock find the row by that name, and createOrder keeps one line per
		// product, so names differ within an order.
		ProductData _pData = AppDataManager.IS.GetProductData (_orderProduct.ProductType, _orderProduct.ProductID);

		GameObject _grid = _orderPanel.transform.FindChild ("Grid").gameObject;

		// 商品案内生成
		GameObject _obj = MyObjectNGUI.InstantiateNGUI (ref _grid, "Prefabs/Play/OrderProduct");
		_obj.name = _pData.Type.ToString () + _pData.ID.ZeroFill();

		// 親transform
		Transform _parent = _obj.transform;

		// 数値のセット
		_parent.FindChild ("ImgProduct").gameObject.GetComponent<UISprite> ().spriteName = "Iconshop_" + _orderProduct.ProductType.ToString ().ToLower () + "_" + _orderProduct.ProductID.ZeroFill();
		// The button passes the line's index, so rows stay tied to the order of listProduct.
		_obj.transform.FindChild ("Button").GetComponent<MyButton> ().SetMethod (MyButtonTargetType.SceneManager, null, "OrderOfferProduct", MyButtonArgumentType.Int, null, _index);

		// 共通処理
		setOrderProductListStock (_orderProduct);
	}

	//===============================================================
	// OrderOfferProduct（商品を提案する）
	//===============================================================
	public void OrderOfferProduct (int _indexOrder)
	{
		// 更新前に注文商品の判定を行う。非表示の物が実行された際のエラーを防ぐ
		OrderData _orderData = getOrderData (_openOrderListID);
		// Reads the order through the flagless getOrderData, the table's last order, which is the
		// open one while the panel shows because createOrder appends it last.
		SaleData _sData = getSaleData (_openOrderListID);
		ProductData _pData = AppDataManager.IS.GetProductData (_orderData.listProduct [_indexOrder].ProductType, _orderData.listProduct [_indexOrder].ProductID);
		if (_pData.StockNum <= 0 || _orderData.listProduct [_indexOrder].OrderNum <= 0) {
			MyButtonManager.IS.SetUseState (true, MyButtonType.Game);
			return;
		}

		// 商品の在庫を減らし値段を足す
		_pData.StockNum--;
		// One served unit lowers stock and the line's remaining count, raises the sold counts and
		// adds the product's SellPrice to this order.
		_orderData.listProduct [_indexOrder].SellNum++;
		_orderData.listProduct [_indexOrder].OrderNum--;
		_orderData.RegularPrice += _pData.SellPrice;
		_pData.TotalSalesCount++;

		// 合計金額の表示を更新
		_orderPanel.transform.FindChild ("LabelTotalPrice").GetComponent<UILabel> ().text = (_sData.HostChargePrice + _sData.RegularPrice + _orderData.RegularPrice).ToString ().JpDigit ();

		// 0になった場合には要素を削除する
		GameObject _grid = _orderPanel.transform.FindChild ("Grid").gameObject;
		// A fully served line's row is destroyed and the grid re-enabled to lay out again;
		// otherwise its labels are refreshed with the new stock.
		if (_orderData.listProduct [_indexOrder].OrderNum == 0) {
			Destroy (_grid.transform.FindChild (_pData.Type.ToString () + _pData.ID.ZeroFill()).gameObject);
			_grid.GetComponent<UIGrid> ().enabled = true;
		} else {
			setOrderProductListStock (_orderData.listProduct [_indexOrder]);
		}

		// 提供できる商品がなくなった場合は注文を終了する
		bool _isAnyServable = false;
		// The order closes itself with the register sound when no line has both units left and
		// stock; one line finished and the other out of stock ends it here.
		foreach (OrderProductData _productData in _orderData.listProduct) {
			ProductData _product = AppDataManager.IS.GetProductData (_productData.ProductType, _productData.ProductID);
			if (_productData.OrderNum > 0 && _product.StockNum > 0) {
				_isAnyServable = true;
			}
		}
		if (!_isAnyServable) {
			CloseOrder (false);
			return;
		}

		// 注文SE
		MyAudioManager.IS.Play ("SE_coin");
		MyButtonManager.IS.SetUseState (true, MyButtonType.Game);
	}

	//===============================================================
	// setOrderProductListStock（対象の商品欄を設定する）
	//===============================================================
	private void setOrderProductListStock (OrderProductData _orderProduct)
	{
		ProductData _pData = AppDataManager.IS.GetProductData (_orderProduct.ProductType, _orderProduct.ProductID);

		// Refreshes a row's price, remaining count and stock. Out of stock turns the button off
		// with the off sprite, shows the stock-out image and paints the labels red; stock above 0
		// restores the on state and normal colours.
		Transform _parent = _orderPanel.transform.FindChild ("Grid/" + _pData.Type.ToString () + _pData.ID.ZeroFill()).gameObject.transform;
		GameObject _button = _parent.FindChild ("Button").gameObject;

		// 商品情報を設定
		_parent.FindChild ("LabelPrice").gameObject.GetComponent<UILabel> ().text = _pData.SellPrice.ToString ().JpDigit () + "円";
		_parent.FindChild ("LabelOrderNum").gameObject.GetComponent<UILabel> ().text = _orderProduct.OrderNum.ToString ();
		_button.transform.FindChild ("LabelStockNum").gameObject.GetComponent<UILabel> ().text = _pData.StockNum.ToString ();

		// 在庫チェック
		if (_pData.StockNum <= 0) {
			// Button
			_button.GetComponent<BoxCollider> ().enabled = false;
			_button.GetComponent<UISprite> ().spriteName = "button_order_off";

			// Buy
			_orderPanel.transform.FindChild ("Grid/" + _pData.Type.ToString () + _pData.ID.ZeroFill() + "/ImgStockOut").gameObject.SetActive (true);

			// 赤文字
			_parent.FindChild ("LabelPrice").gameObject.GetComponent<UILabel> ().color = new Color32 (255, 0, 0, 255);
			_parent.FindChild ("LabelOrderNum").gameObject.GetComponent<UILabel> ().color = new Color32 (255, 0, 0, 255);
			_button.transform.FindChild ("LabelStockNum").gameObject.GetComponent<UILabel> ().color = new Color32 (255, 0, 0, 255);
		} else {
			// Button
			_button.GetComponent<BoxCollider> ().enabled = true;
			_button.GetComponent<UISprite> ().spriteName = "button_order_on";

			// Buy
			_orderPanel.transform.FindChild ("Grid/" + _pData.Type.ToString () + _pData.ID.ZeroFill() + "/ImgStockOut").gameObject.SetActive (false);

			// 黒文字
			_parent.FindChild ("LabelPrice").gameObject.GetComponent<UILabel> ().color = new Color32 (145, 140, 121, 255);
			_parent.FindChild ("LabelOrderNum").gameObject.GetComponent<UILabel> ().color = new Color32 (145, 140, 121, 255);
			_button.transform.FindChild ("LabelStockNum").gameObject.GetComponent<UILabel> ().color = new Color32 (255, 255, 255, 255);
		}
	}

	//===============================================================
	// createOrder
	//===============================================================
	private void createOrder (int _listID, ref bool isHostCutIn)
	{
		// Builds one new order for a table in two passes and appends it to the sale. Per guest,
		// the number of draws is 1, or 2 with a host, and a liking rate cuts cheap products from
		// the sorted released list before drawing. Then each guest with a host may add one of the
		// host's specialty products. Any new drink line with ID 8 or more sets isHostCutIn.
		ServiceState _serviceState = getServiceState (_listID);
		SaleData _sData = getSaleData (_listID);
		OrderData _orderData = new OrderData ();

		// 組合数分の端数を用記して、ランダムで抽出する
		foreach (ServiceData _serviceData in _serviceState.listSeviceData) 
		{
			// 発注数の係数取得
			int _orderCoefficient = 1;
			if (_serviceData.HostID != 0) {
				_orderCoefficient += 1;
			}

			// 好きなパラメータを参照して、開放属性商品数に加算
			int _likeParam = getGuestLikeHostParam (_serviceData);
			float _orderProductClaimRate = 0; 
			// Guest 99, the madam, uses 90; in bubble mode every guest uses 80, overriding both;
			// otherwise the rate is the host's liked stat as a percent of HostParamMaxVal, which
			// is 0 without a host.
			if (_serviceData.GuestID == 99) {
				_orderProductClaimRate = 90;

			} else {
				_orderProductClaimRate = ( ( float )_likeParam / AppDataManager.IS.HostParamMaxVal ) * 100f;
			}
			if (IsBubbleMode) {
				_orderProductClaimRate = 80f;
			}

			// 開放状態商品数の抽選
			int _likeParamProbVal = Mathf.FloorToInt (_releaseProductCount / 100f * _orderProductClaimRate);
			if (_likeParamProbVal >= _releaseProductCount - 1) {
				_likeParamProbVal = _releaseProductCount - 1;
			}

			// 抽選した数の商品データを抽出
			List<ProductData> _tmpListReleaseProducts = new List<ProductData> ();
			ProductData[] _tmpReleaseProducts = new ProductData[0];
			if (_likeParamProbVal == 0) {
				_tmpReleaseProducts = _releaseProducts;
			} else {
				// _releaseProducts is sorted by SellPrice, highest first, so the entries kept are
				// the most expensive.
				int _tmpReleaseProductDataNum = _releaseProductCount - _likeParamProbVal;
				for (int i = 0; i < _tmpReleaseProductDataNum; i++) {
					_tmpListReleaseProducts.Add (_releaseProducts [i]);
				}
				_tmpReleaseProducts = _tmpListReleaseProducts.ToArray ();
			}

			// 組合数分探す
			for (int j = 0; j < _orderCoefficient; j++) {
				_tmpReleaseProducts = _tmpReleaseProducts.Shuffle ();
				// PlayRandom's int form includes its upper bound, so Length - 1 covers every
				// index.
				int elementId = PlayRandom (0, _tmpReleaseProducts.Length - 1);
				PurchaseType _productType = PurchaseType.Drink;
				switch (_tmpReleaseProducts [elementId].Type) {
				case ProductType.Drink:
					_productType = PurchaseType.Drink;
					break;
				case ProductType.Food:
					_productType = PurchaseType.Food;
					break;
				case ProductType.Dessert:
					_productType = PurchaseType.Dessert;
					break;
				}
				OrderProductData _orderProductData = _orderData.listProduct.FirstOrDefault (data => data.ProductType == _productType && data.ProductID == _tmpReleaseProducts [elementId].ID);
				// A product already in the order gets its count raised; a new one is added only
				// while the order has fewer than _orderListMaxnum lines and is otherwise dropped.
				if (_orderProductData == null && _orderListMaxnum > _orderData.listProduct.Count) {
					_orderData.listProduct.Add (new OrderProductData (_productType, _tmpReleaseProducts [elementId].ID));
					// ドリンクでカットインを起動するかを判定する
					if (_productType == PurchaseType.Drink && _tmpReleaseProducts [elementId].ID >= 8) {
						isHostCutIn = true;
					}

				} else if(_orderProductData != null){
					//重複した場合は注文カウントを上げる
					_orderProductData.AddOrderNum();
				}

			}
		}

		// 確定好き品を追加する
		foreach (ServiceData _serviceData in _serviceState.listSeviceData) {
			// Each guest with a host gets a chance at the host's specialty list: every entry in
			// turn has a 20 in 100 chance, and the first hit ends the search for that guest,
			// adding or counting up that product.
			int _orderSpecialtyProbVal = 20;

			// 提供した牛郎の得意商品を参照
			HostData _hostData = AppDataManager.IS.GetHostData (_serviceData.HostID);

			// 牛郎が座っていなかった場合処理を終了
			if (_hostData == null) {
				continue;
			}

			foreach (HostSpecialtyProduct _specialtyData in _hostData.ListSpecialty) {

				// 牛郎の得意商品を抽選
				int _specialtyListProb = PlayRandom (1, 100);

				// 得意商品は、ランダムに出現する
				if (_orderSpecialtyProbVal >= _specialtyListProb) {

					ProductData _productData = new ProductData ();
					PurchaseType _productType = PurchaseType.Drink;

					switch (_specialtyData.Type) {
					case ProductType.Drink:
						_productType = PurchaseType.Drink;
						_productData = AppDataManager.IS.ListDrink.FirstOrDefault (data => data.ID == _specialtyData.ID);
						break;
					case ProductType.Food:
						_productType = PurchaseType.Food;
						_productData = AppDataManager.IS.ListFood.FirstOrDefault (data => data.ID == _specialtyData.ID);
						break;
					case ProductType.Dessert:
						_productType = PurchaseType.Dessert;
						_productData = AppDataManager.IS.ListDessert.FirstOrDefault (data => data.ID == _specialtyData.ID);
						break;
					}

					// 解放前商品は取得結果からスキップする
					if (_productData == null || _productData.IsRelease == false) {
						// A hit on a missing or unreleased product also ends the search, so that
						// guest adds no specialty.
						break;
					}

					OrderProductData _orderProductData = _orderData.listProduct.FirstOrDefault (data => data.ProductType == _productType && data.ProductID == _specialtyData.ID);
					if (_orderProductData == null && _orderListMaxnum > _orderData.listProduct.Count) {
						_orderData.listProduct.Add (new OrderProductData (_productType, _specialtyData.ID));
						if (_productType == PurchaseType.Drink && _specialtyData.ID >= 8) {
							isHostCutIn = true;
						}
					} else if(_orderProductData != null){
						//重複した場合は注文カウントを上げる
						_orderProductData.AddOrderNum();
					}
					break;
				}
			}
		}

		// Appended last, which is why the flagless getOrderData returns it while it is open.
		_sData.listOrder.Add (_orderData);

		// はじめの注文かどうかを判別する
		if (_sData.IsFirst == false) {
			// IsFirst records that the table has ordered, so StartOrderMenu will not schedule it
			// again.
			_sData.IsFirst = true;
		}
	}

	//===============================================================
	// 解放商品データを取得する
	//===============================================================
	void getReleaseProductData ()
	{
		// ドリンク・フード・デザートの解放済みのみを抜き出して一つの配列にまとめる
		List<ProductData> _releaseProductDatas = new List<ProductData> ();
		// Collects the released products of purchase types 1 to 3 and sorts them by SellPrice high
		// to low, ties by BuyPrice low to high; createOrder's cut depends on this order.
		for (int type = 1; type <= 3; type++) {
			List<ProductData> _productDatas = AppDataManager.IS.GetProductList (MyMethod.FromIntToEnum<PurchaseType> (type));
			
			foreach (ProductData _productData in _productDatas) {
				
				if (_productData.IsRelease) {
					_releaseProductDatas.Add (_productData);
				}
			}
		}
		
		_releaseProducts = _releaseProductDatas.OrderByDescending (_product => _product.SellPrice).ThenBy (_product => _product.BuyPrice).ToArray ();
		
		_releaseProductCount = _releaseProducts.Length;
	}

	//===============================================================
	// getMaxOrderNum（最大オーダー数）
	//===============================================================
	private int getMaxOrderNum (int _listID)
	{
		// Returns the number of seated hosts at a table plus (int)CType.
		int _num = 0;

		ServiceState _serviceState = getServiceState (_listID);
		foreach (ServiceData _serviceData in _serviceState.listSeviceData) {
			if (_serviceData.HostID != 0) {
				_num++;
			}
		}

		_num += ( int )_serviceState.CType;

		return _num;
	}

	//===============================================================
	// getGuestLickHostParam（お客さんと対面しているホストの好きなパラメータ）
	//===============================================================
	private int getGuestLikeHostParam (ServiceData _serviceData)
	{
		// Returns the seated host's stat the guest likes: LikeParam 1 reads Physical, 2 reads
		// Brain, any other value Charisma; 0 when no host sits with the guest.
		if (_serviceData.HostID == 0) {
			return 0;
		}
		GuestData _guestData = AppDataManager.IS.GetGuestData (_serviceData.GuestID);
		HostData _hostData = AppDataManager.IS.GetHostData (_serviceData.HostID);
		switch (_guestData.LikeParam) {
		case 1:
			return _hostData.Physical;
		case 2:
			return _hostData.Brain;
		}
		return _hostData.Charisma;
	}

	//===============================================================
	// OpenTutorial
	//===============================================================
	public void OpenTutoriai(string tutorialType)
	{
		// チュートリアルシーケンスの状態を格納する
		openTutorialType = tutorialType;

		// Stores the step for ieCloseTutorialEffect, freezes scaled time and pauses all tweens,
		// sets the message and marks the step shown so ChkTutorialState will not open it again;
		// OutSideOpen also removes the arrow. The window then scales in.
		switch (openTutorialType) 
		{
		case "GuestComeWait":
			// チュートリアルメッセージの表示
			Time.timeScale = 0f;
			//再生中のDOTween一時停止
			DOTween.PauseAll();
			tutorialLabel.text = "等待客人光临吧。";
			tutorialPlay.GuestComeWait = true;
			break;
		case "GuestSeat":
			// チュートリアルメッセージの表示
			Time.timeScale = 0f;
			//再生中のDOTween一時停止
			DOTween.PauseAll();
			tutorialLabel.text = "客人坐下后就指派牛郎过去吧。 请点击牛郎。 ";
			tutorialPlay.GuestSeat = true;
			break;
		case "OrderPopup":
			// チュートリアルメッセージの表示
			Time.timeScale = 0f;
			//再生中のDOTween一時停止
			DOTween.PauseAll();
			tutorialLabel.text = "立刻点单了呢。 对点单的应对越快， 能赚到的钱越多。 请点击「点单」。 ";
			tutorialPlay.OrderPopup = true;
			break;
		case "OrderOffer":
			// チュートリアルメッセージの表示
			Time.timeScale = 0f;
			//再生中のDOTween一時停止
			DOTween.PauseAll();
			tutorialLabel.text = "点击库存的商品， 交给客人吧。 没有库存就点击上方的「进货」， 补充商品吧。 ";
			tutorialPlay.OrderOffer = true;
			break;
		case "Account":
			// チュートリアルメッセージの表示
			Time.timeScale = 0f;
			//再生中のDOTween一時停止
			DOTween.PauseAll();
			tutorialLabel.text = "客人要回去了， 请点击「结算」。 ";
			tutorialPlay.Account = true;
			break;
		case "OutSideOpen":
			Destroy(tutorialArrow);
			tutorialArrow = null;
			// チュートリアルメッセージの表示
			Time.timeScale = 0f;
			//再生中のDOTween一時停止
			DOTween.PauseAll();
			tutorialLabel.text = "点击行人可积累贵妇人槽。 贵妇人会点昂贵的商品， 有空的时候就积累槽吧。 ";
			tutorialPlay.OutSideOpen = true;
			break;
		}

		MyAudioManager.IS.Play ("SE_button");
		tutorialWindow.SetActive(true);

		// ウィンドウを開く演出
		tutorialWindow.transform.FindChild("Frame").gameObject.GetComponent<TweenScale> ().PlayForward ();
		MyButtonManager.IS.SetUseState (true);
	}

	//===============================================================
	// 一定条件下か確認して、未開放の場合は条件に沿わせてチュートリアルを起動する
	//===============================================================
	public bool ChkTutorialState(string tutorialType)
	{
		// チュートリアルプレイ確認
		if (AppDataManager.IS.User.TutorialPlay) 
		{
			// Returns true when the step need not open: the player has finished the tutorial, or
			// the step's flag is already set in this scene. An unknown step name returns false.
			return true;
		}

		switch (tutorialType) 
		{
		case "GuestComeWait":
			if (tutorialPlay.GuestComeWait) 
			{
				return true;
			}
			break;
		case "GuestSeat":
			if (tutorialPlay.GuestSeat) 
			{
				return true;
			}
			break;
		case "OrderPopup":
			if (tutorialPlay.OrderPopup) 
			{
				return true;
			}
			break;
		case "OrderOffer":
			if (tutorialPlay.OrderOffer) 
			{
				return true;
			}
			break;
		case "Account":
			if (tutorialPlay.Account) 
			{
				return true;
			}
			break;
		case "Last":
			if (tutorialPlay.Last) 
			{
				return true;
			}
			break;
		case "OutSideArrow":
			if (tutorialPlay.OutSideArrow) 
			{
				return true;
			}
			break;
		case "OutSideOpen":
			if (tutorialPlay.OutSideOpen) 
			{
				return true;
			}
			break;
		}

		// 条件に沿わない場合はfalseが返る
		return false;

	}
}
