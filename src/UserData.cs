using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Save record for one player. Must stay serializable so the whole record can be stored and
/// restored as one unit; a new field also has to be added to the copy constructor below or copies
/// will reset it.
/// </summary>
[System.Serializable]
public class UserData
{
    public string Name;

    public bool IsInit;

    public bool IsOpening;

    public bool IsEnding;

    public bool IsSound;

    /// <summary>
    /// Money values are unsigned, so subtracting more than is held wraps to a huge number instead
    /// of going negative; check before subtracting.
    /// </summary>
    public ulong Debt;

    public ulong RepaymentDebt;

    public ulong HaveMoney;

    public ulong TotalSales;

    /// <summary>
    /// Day and ShopGrade start at 1, not 0, in the default constructor.
    /// </summary>
    public uint Day;

    public uint ShopGrade;

    public float MadamPer;
    public float BubblePer;
    public float PolicePer;

    /// <summary>
    /// LoopCount starts at 0 for a fresh save.
    /// </summary>
    public int LoopCount;

    public bool TutorialTop;
    public bool TutorialPlay;

    public bool TutorialYandereAppear;
    public bool TutorialYandere;

    public bool TutorialPoliceAppear;
    public bool TutorialPolice;

    /// <summary>
    /// Fresh save: day 1, shop grade 1, no tutorial step done. Flags such as IsOpening stay false,
    /// so startup sends a new player to the opening.
    /// </summary>
    public UserData()
    {
        Day = 1;
        ShopGrade = 1;

        LoopCount = 0;

        // チュートリアル
        TutorialTop =  false;
        TutorialPlay =  false;
        TutorialYandereAppear =  false;
        TutorialYandere =  false;
        TutorialPoliceAppear = false;
        TutorialPolice = false;
    }
    /// <summary>
    /// Field by field copy. Name is a string and strings are immutable, so the copy shares no state
    /// that can change under it.
    /// </summary>
    public UserData(UserData _userData)
    {
        Name = _userData.Name;
        IsInit =  _userData.IsInit;
        IsEnding = _userData.IsEnding;
        IsOpening = _userData.IsOpening;
        IsSound = _userData.IsSound;
        Debt =  _userData.Debt;
        RepaymentDebt =  _userData.RepaymentDebt;
        HaveMoney =  _userData.HaveMoney;
        TotalSales =  _userData.TotalSales;
        Day =  _userData.Day;
        ShopGrade =  _userData.ShopGrade;
        MadamPer =  _userData.MadamPer;
        BubblePer =  _userData.BubblePer;
        PolicePer =  _userData.PolicePer;
        LoopCount =  _userData.LoopCount;

        // チュートリアル
        TutorialTop =  _userData.TutorialTop;
        TutorialPlay =  _userData.TutorialPlay;
        TutorialYandereAppear =  _userData.TutorialYandereAppear;
        TutorialYandere =  _userData.TutorialYandere;
        TutorialPoliceAppear = _userData.TutorialPoliceAppear;
        TutorialPolice =  _userData.TutorialPolice;
    }
}

/// <summary>
/// One flag per tutorial step in the play screen, listed in the order the steps happen. All start
/// false.
/// </summary>
public class TutorialPlayState {
    // 客が来たときからSeat選択肢を押すまで
    public bool GuestComeWait;

    // guestモデルを押したらSeat選択肢を押すまで
    public bool GuestSeat;

    // Seat選択肢を押したらPopupを閉じるまで
    public bool OrderPopup;

    // Popup見れるようになったら、食器の前
    public bool OrderOffer;

    // Guestモデルを押したら、勘定の前まで
    public bool Account;

    // 勘定を押したらLastの前
    public bool Last;

    // Lastを押したら、ドアの指差し
    public bool OutSideArrow;

    // ドアをクリックしたら、終わり
    public bool OutSideOpen;

    public TutorialPlayState() {
        GuestComeWait = false;
        GuestSeat = false;
        OrderPopup = false;
        OrderOffer = false;
		Account = false;
		Last = false;
        OutSideArrow = false;
        OutSideOpen = false;

	}

}

/// <summary>
/// One flag per tutorial step in the top screen, in step order. All start false.
/// </summary>
public class TutorialTopState {
    public bool Start; // スタートからキャステスカウト開始まで
    public bool HostScout; // ホストスカウト開始時から）ホストクリックまで
    public bool HostScoutDetail; // ホストクリック時から）ホストスカウトボタンクリックまで
    public bool HostScoutEnd; // ホストスカウトボタンを押してスカウト後）OK押罪まで
    public bool HostScoutClose; // ホストスカウトをOK押下後）ホストスカウト終了ボタン押下まで
    public bool ShopOpen; // 店開店ボタン表示から〜）店開店ボタン押下まで

    public TutorialTopState() {
        Start = false;
        HostScout = false;
        HostScoutDetail = false;
        HostScoutEnd = false;
        HostScoutClose = false;
        ShopOpen = false;
    }
}

/// <summary>
/// One product's release conditions, prices and stock. Release needs a shop grade, a cost, and a
/// sales count of another product given by ID.
/// </summary>
public class ProductData
{
    /// <summary>
    /// 商品のタイプ
    /// </summary>
    public ProductType Type;
    /// <summary>
    /// ID
    /// </summary>
    public int ID;
    /// <summary>
    /// 名前
    /// </summary>
    public string Name;
    /// <summary>
    /// リリース状態
    /// </summary>
    public bool IsRelease;
    /// <summary>
    /// リリースの必要な店舗グレード
    /// </summary>
    public int ReleaseShopGrade;
    /// <summary>
    /// リリースの必要なコスト
    /// </summary>
    public int ReleaseCost;
    /// <summary>
    /// リリースの条件とする商品のID
    /// </summary>
    public int ReleaseRelationProductID;
    /// <summary>
    /// リリースの条件とする商品の販売数
    /// </summary>
    public int ReleaseRelationProductSalesCount;
    /// <summary>
    /// 仕入れ値
    /// </summary>
    public int BuyPrice;
    /// <summary>
    /// 売値
    /// </summary>
    public int SellPrice;
    /// <summary>
    /// 在庫数
    /// </summary>
    public int StockNum;
    /// <summary>
    /// 総販売数
    /// </summary>
    public int TotalSalesCount;
    /// <summary>
    /// 説明文
    /// </summary>
    public string Description;
}

/// <summary>
/// One staff member's profile, stats and employment state. Each stat has a minimum and maximum
/// field beside its current value.
/// </summary>
public class HostData
{
    /// <summary>
    /// ID
    /// </summary>
    public int ID;
    /// <summary>
    /// リリース状態
    /// </summary>
    public bool IsRelease;

    /// <summary>
    /// 怪我
    /// </summary>
    public bool IsInjury;

    /// <summary>
    /// 怪我した日時
    /// </summary>
    public System.DateTime? InjuryDateTime;

    /// <summary>
    /// リリースの必要な総販売数
    /// </summary>
    public int ReleaseTotalSales;

    /// <summary>
    /// スカウトに必要なコスト（お小遣い
    /// </summary>
    public int ReleaseCost;

    /// <summary>
    /// 雇用状態
    /// </summary>
    public bool IsEmployment;

    /// <summary>
    /// 雇用の必要な店舗グレード
    /// </summary>
    public int EmploymentShopGrade;

    /// <summary>
    /// レベルアップに必要なコストの基本値
    /// </summary>
    public int LvUpBaseCost;

    /// <summary>
    /// レベルアップに必要なコストの倍率
    /// </summary>
    public float LvUpCostRate;

    /// <summary>
    /// ホストの給与
    /// </summary>
    public int ChargePrice;

    /// <summary>
    /// 星
    /// </summary>
    public int Rare;

    /// <summary>
    /// レベル
    /// </summary>
    public int Lv;

    /// <summary>
    /// 体力最小値
    /// </summary>
    public int PhysicalMin;

    /// <summary>
    /// 知力最小値
    /// </summary>
    public int BrainMin;

    /// <summary>
    /// 魅力最小値
    /// </summary>
    public int CharismaMin;

    /// <summary>
    /// 体力最大値
    /// </summary>
    public int PhysicalMax;

    /// <summary>
    /// 知力最大値
    /// </summary>
    public int BrainMax;

    /// <summary>
    /// 魅力最大値
    /// </summary>
    public int CharismaMax;

    /// <summary>
    /// 体力
    /// </summary>
    public int Physical;

    /// <summary>
    /// 知力
    /// </summary>
    public int Brain;

    /// <summary>
    /// 魅力
    /// </summary>
    public int Charisma;

    /// <summary>
    /// 年齢
    /// </summary>
    public string Age;

    /// <summary>
    /// 身長
    /// </summary>
    public float Stature;

    /// <summary>
    /// 体重
    /// </summary>
    public float Weight;
    /// <summary>
    /// 本名
    /// </summary>
    public string RealName;

    /// <summary>
    /// ホストネーム
    /// </summary>
    public string HostName;
    /// <summary>
    /// 誕生日
    /// </summary>
    public string Birthday;
    /// <summary>
    /// 趣味
    /// </summary>
    public string Hobby;
    /// <summary>
    /// 前の職業
    /// </summary>
    public string FormerJob;

    /// <summary>
    /// 自己紹介文
    /// </summary>
    public string Introduction;
    /// <summary>
    /// 得意商品リスト
    /// </summary>
    public List<HostSpecialtyProduct> ListSpecialty;

    /// <summary>
    /// ListSpecialty is created empty so callers can add to it without a null check. InjuryDateTime
    /// stays null until an injury is recorded.
    /// </summary>
    public HostData()
    {
        InjuryDateTime = null;
        ListSpecialty = new List<HostSpecialtyProduct>();
    }
}
public class HostSpecialtyProduct
{
    /// <summary>
    /// 商品のタイプ
    /// </summary>
    public ProductType Type;
    /// <summary>
    /// ID
    /// </summary>
    public int ID;
}
public class GuestData
{
    /// <summary>
    /// ID
    /// </summary>
    public int ID;
    /// <summary>
    /// bubble clame UIの表示計算
    /// </summary>
    public float ClaimCalc;
    /// <summary>
    /// 好感度
    /// </summary>
    public int LikeParam;
}
