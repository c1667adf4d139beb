/*
 * Declares scene state shared across the partial class, such as seat occupancy, seated host IDs,
 * item strengths, host cut-in objects and tutorial handles, and adds two methods that write
 * readable dumps to the Unity console. outputReleaseProductLog lists every product in
 * _releaseProducts. outputServiceStateLog lists either every service state or one chosen by ID,
 * with its guests, sales, orders and ordered products, the products looked up through
 * AppDataManager for their current stock. Neither dump changes any state.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Linq;

public partial class PlayScene
{
    /// <summary>
    /// Cut-in panel spawned by ieBubbleCutIn; EndBubbleCutInScale tells it FlushOK and then drops
    /// the reference.
    /// </summary>
    private GameObject bubbleCutInObj;

    /// <summary>
    /// Police objects spawned outside by genPolice; trimming removes index 0, so the oldest go
    /// first.
    /// </summary>
    private List<GameObject> listPoliceGenObj = new List<GameObject>(); 

    /// <summary>
    /// One flag per seat, true while taken; Start sizes it to the stage's HostSitdownPositions,
    /// SeatEnsure sets entries and CloseAccount clears them by SeatID.
    /// </summary>
    private bool[] _isUseSeats = new bool[0];

    /// <summary>
    /// Host IDs currently seated, one entry per seating: HostSeating adds, CloseAccount removes,
    /// SelectHostIcon refuses hosts found here, and judgeYandereGen needs at least one.
    /// </summary>
    private List<int> _listServiceInHostID = new List<int>();

    /// <summary>
    /// Amounts subtracted from the base complaint rate when a Whine item is used; item n reads
    /// index n - 1.
    /// </summary>
    [SerializeField]
    private float[] _itemDownPer = new float[4];

    // preHostCutIn
    GameObject hostCutInObj;
    /// <summary>
    /// The spawned cut-in panel and its move and zoom children are kept so cutinHost,
    /// cutinHostZoom, cutinHostOut and cutinHostEnd can reach them; cutinHostEnd clears all three.
    /// </summary>
    GameObject hostCutInMoveObj;
    GameObject hostCutInZoomObj;
    /// <summary>
    /// 0 marks an order cut-in; any other value is the Whine item being used, which sends
    /// cutinHostEnd to itemUseCutInEnd and shows the item images.
    /// </summary>
    private int hostCutInItemNo = 0;

    //ヤンデレ判定用のホストデータ
    private List<YandereHostData> _listYandereHostData = new List<YandereHostData>();

    //チュートリアル
    private string openTutorialType;
    /// <summary>
    /// Arrow spawned by CloseAccount during the tutorial; setPlayHeader on the inside view and
    /// OpenTutoriai for OutSideOpen destroy it.
    /// </summary>
    private GameObject tutorialArrow;

    //===============================================================
    // outputReleaseProductLog（解放商品のログ出力）
    //===============================================================
    void outputReleaseProductLog()
    {
        // Concatenates one block per released product, with type, ID, name, release flag, prices
        // and stock, then logs the whole text as a single message.
        string _outputMsg = string.Empty;

        _outputMsg = "======[Release Product Log]======\n";

        foreach (ProductData _data in _releaseProducts)
        {
            _outputMsg += "■■■■商品资料■■■■\n";
            _outputMsg += "商品种类 : " + _data.Type.ToString()+ "\n";
            _outputMsg += "商品ID : " + _data.ID + "\n";
            _outputMsg += "商品名 : " + _data.Name + "\n";
            _outputMsg += "解放状态 : " + _data.IsRelease + "\n";
            _outputMsg += "买价 : " + _data.BuyPrice + "円\n";
            _outputMsg += "卖价 : " + _data.SellPrice + "円\n";
            _outputMsg += "在货 : " + _data.StockNum + "\n\n";
        }

        Debug.Log(_outputMsg);
    }
    /// <summary>
    /// Dumps table state for debugging. _listID 0, the default, walks every state in
    /// _listServiceState; any other value looks up that one state and also prints host object
    /// names. Each ordered product is looked up with GetProductData so its current stock shows
    /// beside the ordered and sold counts.
    /// </summary>
    void outputServiceStateLog(int _listID=0, int guestID=-1)
    {
        string _outputMsg = string.Empty;

        _outputMsg = "======[ServiceState Log]======";

        if (_listID == 0)
        {
            foreach (ServiceState _serviceState in _listServiceState)
            {
                _outputMsg += "[ServiceState:" + _serviceState.ID + "]\n";
                _outputMsg += "    结束:" + _serviceState.IsEnd + "\n";
                _outputMsg += "    组合:" + _serviceState.CType.ToString() + "\n";
                _outputMsg += "    点击领域:" + (_serviceState.TapArea != null ? _serviceState.TapArea.name : "NULL") + "\n";

                // Select with an index pairs each entry with its position so the dump can number
                // guests, orders and products.
                foreach (var _guest in _serviceState.listSeviceData.Select((val, index) => new { val, index }))
                {
                    _outputMsg += "    [ServiceDate:" + _guest.index + "]\n";
                    _outputMsg += "        客ID:" + _guest.val.GuestID.ToString() + "\n";
                    _outputMsg += "        客Obj:" + (_guest.val.GuestObj != null ? _guest.val.GuestObj.ToString() : "NULL") + "\n";
                    _outputMsg += "        要素号码:" + _guest.val.ElementNum.ToString() + "\n";
                    _outputMsg += "        席ID:" + _guest.val.SeatID.ToString() + "\n";
                    _outputMsg += "        着席フラグ:" + _guest.val.SitFlg + "\n";
                    _outputMsg += "        牛郎ID:" + _guest.val.HostID.ToString() + "\n";
                }

                _outputMsg += "    [SaleDate]\n";
                _outputMsg += "        初回已点餐:"+ _serviceState.Sale.IsFirst + "\n";
                _outputMsg += "        正规价格:" + _serviceState.Sale.RegularPrice.ToString().JpDigit() + "円\n";
                _outputMsg += "        追加敲竹杠价格:" + _serviceState.Sale.AddScamPrice.ToString().JpDigit() + "円\n";

                foreach (var _order in _serviceState.Sale.listOrder.Select((val, index) => new { val, index }))
                {
                    _outputMsg += "        [点单内容:"+ _order.index+"]\n";
                    _outputMsg += "            点单结束:" + _order.val.IsEnd + "\n";
                    _outputMsg += "            正规价格:" + _order.val.RegularPrice.ToString().JpDigit() + "円\n";

                    foreach (var _orderProduct in _order.val.listProduct.Select((val, index) => new { val, index }))
                    {
                        ProductData _productData = AppDataManager.IS.GetProductData(_orderProduct.val.ProductType, _orderProduct.val.ProductID);
                        _outputMsg += "            [点单商品:" + _orderProduct.index + "]\n";
                        _outputMsg += "                商品种类:" + _productData.Type.ToString() + "\n";
                        _outputMsg += "                所品名:" + _productData.Name + "\n";
                        _outputMsg += "                在货:" + _productData.StockNum.ToString() + "個\n";
                        _outputMsg += "                点单个数:" + _orderProduct.val.OrderNum.ToString() + "個\n";
                        _outputMsg += "                卖出数:" + _orderProduct.val.SellNum.ToString() + "個\n";

                    }
                }
            }
        }
        else
        {
            // For a given ID only that table is written, in the same layout plus host object
            // names.
            ServiceState _serviceState = getServiceState(_listID);
            _outputMsg = "[ServiceState:" + _serviceState.ID + "]\n";
            _outputMsg += "    结束:" + _serviceState.IsEnd + "\n";
            _outputMsg += "    组合:" + _serviceState.CType.ToString() + "\n";
            if (_serviceState.TapArea != null)
            {
                _outputMsg += "    点击领域:" + _serviceState.TapArea.name + "\n";
            }
            else
            {
                _outputMsg += "    点击领域:NULL\n";
            }

            foreach (var _guest in _serviceState.listSeviceData.Select((val, index) => new { val, index }))
            {
                _outputMsg += "    [ServiceDate:" + _guest.index + "]\n";
                _outputMsg += "        客ID:" + _guest.val.GuestID.ToString() + "\n";
                if (_guest.val.GuestObj != null)
                {
                    _outputMsg += "        客Obj:" + _guest.val.GuestObj.name + "\n";
                }
                else
                {
                    _outputMsg += "        客Obj:NULL\n";
                }
                _outputMsg += "        要素号码:" + _guest.val.ElementNum.ToString() + "\n";
                _outputMsg += "        席ID:" + _guest.val.SeatID.ToString() + "\n";
                _outputMsg += "        着席フラグ:" + _guest.val.SitFlg + "\n";
                _outputMsg += "        牛郎ID:" + _guest.val.HostID.ToString() + "\n";
                if (_guest.val.HostObj != null)
                {
                    _outputMsg += "        ホストObj:" + _guest.val.HostObj.name + "\n";
                }
                else
                {
                    _outputMsg += "        ホストObj:NULL\n";
                }
            }

            _outputMsg += "    [SaleDate]\n";
            _outputMsg += "        初回已点餐:" + _serviceState.Sale.IsFirst + "\n";
            _outputMsg += "        正规价格:" + _serviceState.Sale.RegularPrice.ToString().JpDigit() + "円\n";
            _outputMsg += "        追加敲竹杠价格:" + _serviceState.Sale.AddScamPrice.ToString().JpDigit() + "円\n";

            foreach (var _order in _serviceState.Sale.listOrder.Select((val, index) => new { val, index }))
            {
                _outputMsg += "        [点单内容:" + _order.index + "]\n";
                _outputMsg += "            点单结束:" + _order.val.IsEnd + "\n";
                _outputMsg += "            正规价格:" + _order.val.RegularPrice.ToString().JpDigit() + "円\n";

                foreach (var _orderProduct in _order.val.listProduct.Select((val, index) => new { val, index }))
                {
                    ProductData _productData = AppDataManager.IS.GetProductData(_orderProduct.val.ProductType, _orderProduct.val.ProductID);
                    _outputMsg += "            [点单商品:" + _orderProduct.index + "]\n";
                    _outputMsg += "                商品种类:" + _productData.Type.ToString() + "\n";
                    _outputMsg += "                所品名:" + _productData.Name + "\n";
                    _outputMsg += "                在货:" + _productData.StockNum.ToString() + "個\n";
                    _outputMsg += "                点单个数:" + _orderProduct.val.OrderNum.ToString() + "個\n";
                    _outputMsg += "                卖出数:" + _orderProduct.val.SellNum.ToString() + "個\n";

                }
            }
        }

        // Blank lines separate this dump from the next one in the console.
        _outputMsg += "\n\n\n";
        Debug.Log(_outputMsg);
    }
}
