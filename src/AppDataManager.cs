/*
 * Loads, holds and saves the game's persistent state: user progress, three product lists, hosts
 * and guests. On the first Awake the component registers itself as the shared instance and reads
 * user values from PlayerPrefs. It then builds product, host and guest lists from CSV resources
 * and merges each record with its saved PlayerPrefs entries. The loaders share the csvFile and
 * csvLoadTexts scratch fields, and their order matters: products load while User.IsInit is still
 * false, so new players get starting stock, and hosts load after the user, so their unlock checks
 * see saved sales, grade and loop count. Save methods write keys built from type names and IDs,
 * and most can defer the disk flush.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using UniLinq;

public class AppDataManager : MonoBehaviour
{

#region
    /// <summary>
    /// Runtime copy of the player's progress. loadUser fills it from PlayerPrefs and the SaveUser
    /// overloads write it back.
    /// </summary>
    [HideInInspector]
    public UserData User = new UserData();
#endregion
#region
    public System.Int32 ProductStockMaxNum;
    [HideInInspector]
    public List<ProductData> ListDrink = new List<ProductData>();
    [HideInInspector]
    public List<ProductData> ListFood = new List<ProductData>();
    [HideInInspector]
    public List<ProductData> ListDessert = new List<ProductData>();
#endregion
#region
    public System.Int32 ShopGradeMaxNum;
#endregion
#region
    [HideInInspector]
    public List<HostData> ListHost = new List<HostData>();
    /// <summary>
    /// Level at which SetHostParamater reaches each stat's maximum. Level 1 gives the minimum.
    /// </summary>
    public System.Int32 HostMaxLv;
#endregion
#region
    /// <summary>
    /// Largest PhysicalMax, BrainMax or CharismaMax read from the host CSV. SetHostData only raises
    /// it and never resets it.
    /// </summary>
    [HideInInspector]
    public System.Int32 HostParamMaxVal;
    /// <summary>
    /// Number of hosts that are employed and not injured once SetHostData has loaded them.
    /// </summary>
    [HideInInspector]
    public System.Int32 EnableHostNum;
#endregion
#region
    /// <summary>
    /// Values used for Debt and HaveMoney when those PlayerPrefs keys are absent, as on a first run
    /// or after AllInit deletes them.
    /// </summary>
    [EasyEditor.Inspector(group = "Default Data"), SerializeField]
    System.Int32 defaultDebt;
    [SerializeField]
    System.Int32 defaultHaveMoney;
#endregion

    /// <summary>
    /// Scratch state shared by every CSV loader. Each loader overwrites it, so two loads must never
    /// interleave.
    /// </summary>
    TextAsset csvFile;
    string[,] csvLoadTexts = null;
#region
    [HideInInspector]
    public List<GuestData> ListGuest = new List<GuestData>();
#endregion

#region
    [HideInInspector]
    public float BubblePer;
    [HideInInspector]
    public float MadamPer;
#endregion

#region シングルトン
    static AppDataManager instance = null;
    /// <summary>
    /// Returns null until the first Awake has run.
    /// </summary>
    public static AppDataManager IS
    {
        get
        {
            return instance;
        }
    }

    void Awake()
    {

        // A second instance destroys only this component, not its GameObject. When the registered
        // instance calls Awake again, it returns here without reloading.
        if (instance != null)
        {
            if (instance != this) Destroy(this);
            return;
        }

        instance = this;

        // User values must load first, because setCSVData and the loaders it calls read
        // User.IsInit, TotalSales, ShopGrade and LoopCount.
        loadUser();

        setCSVData();
    }
    #endregion

    /// <summary>
    /// Reads every user value, with a default for each missing key. A missing or zero TutorialTop,
    /// as on a fresh install, runs AllInit before the other reads, so they see only defaults. Money
    /// values are stored as strings because PlayerPrefs has no 64-bit integer type, and
    /// UInt64.Parse throws if a stored string is not a number.
    /// </summary>
    void loadUser()
    {
        // ユーザー名
        User.Name = PlayerPrefs.GetString("UserName", "敲竹杠");

        // チュートリアルTOP
        User.TutorialTop = PlayerPrefs.GetInt("TutorialTop", 0) != 0;

        // チュートリアルTOPにないなら初期化
        if (!User.TutorialTop)
        {
            // 全て初期化
            AllInit();
        }
        #region
        // ユーザー初期化フラグ
        User.IsInit = PlayerPrefs.GetInt("UserInit", 0) != 0;

        // ユーザーEDフラグ
        User.IsEnding = PlayerPrefs.GetInt("UserEnding", 0) != 0;

        // ユーザー開幕フラグ
        User.IsOpening = PlayerPrefs.GetInt("UserOpening", 0) != 0;

		// サウンド有効化
	    User.IsSound = PlayerPrefs.GetInt("IsSound", 1) != 0;
        #endregion

        #region
        // 借金
        User.Debt = System.UInt64.Parse(PlayerPrefs.GetString("Debt", defaultDebt.ToString()));

        // 今日の借金返済額
        User.RepaymentDebt = System.UInt64.Parse(PlayerPrefs.GetString("RepaymentDebt", "0"));

        // 所持金
        User.HaveMoney = System.UInt64.Parse(PlayerPrefs.GetString("HaveMoney", defaultHaveMoney.ToString()));

        // 総売上
        User.TotalSales = System.UInt64.Parse(PlayerPrefs.GetString("TotalSales", "0"));

        // 開業何日目
        User.Day = (uint)PlayerPrefs.GetInt("Day", 1);

        // お店の格
        User.ShopGrade = (uint)PlayerPrefs.GetInt("ShopGrade", 1);

        // These percentages come back from strings because SaveUser writes them with
        // float.ToString.
        User.BubblePer = System.Single.Parse(PlayerPrefs.GetString("BubblePer", "0"));
        User.MadamPer = System.Single.Parse(PlayerPrefs.GetString("MadamPer", "0"));
        User.PolicePer = System.Single.Parse(PlayerPrefs.GetString("PolicePer", "0"));

        // loadHost reads LoopCount and releases host 16 once it reaches 2.
        User.LoopCount = PlayerPrefs.GetInt("LoopCount", 0);
        #endregion

        #region
        // Tutorial progress flags, stored as 0 or 1 like the other booleans.
        User.TutorialPlay = PlayerPrefs.GetInt("TutorialPlay", 0) != 0;
        User.TutorialYandereAppear = PlayerPrefs.GetInt("TutorialYandereAppear", 0) != 0;
        User.TutorialYandere = PlayerPrefs.GetInt("TutorialYandere", 0) != 0;
        User.TutorialPoliceAppear = PlayerPrefs.GetInt("TutorialPoliceAppear", 0) != 0;
        User.TutorialPolice = PlayerPrefs.GetInt("TutorialPolice", 0) != 0;
        #endregion
    }

    /// <summary>
    /// Writes every user value to PlayerPrefs. Passing false skips the flush so a caller can batch
    /// several saves and call PlayerPrefs.Save once. UserOpening is not written here, only by the
    /// string overload.
    /// </summary>
    public void SaveUser(bool _isSave = true)
    {

        // 借金
        PlayerPrefs.SetString("Debt", User.Debt.ToString());

        // ユーザー初期化フラグ
        PlayerPrefs.SetInt("UserInit", User.IsInit ? 1 : 0);

        // ユーザーED到達フラグ
        PlayerPrefs.SetInt("UserEnding", User.IsEnding ? 1 : 0);

        // サウンドフラグ
        PlayerPrefs.SetInt("IsSound", User.IsSound ? 1 : 0);


        // 今日の返済額
        PlayerPrefs.SetString("RepaymentDebt", User.RepaymentDebt.ToString());

        // 所持金
        PlayerPrefs.SetString("HaveMoney", User.HaveMoney.ToString());

        // 総売上
        PlayerPrefs.SetString("TotalSales", User.TotalSales.ToString());

        // 日数
        PlayerPrefs.SetInt("Day", (int)User.Day);

        // お店の格
        PlayerPrefs.SetInt("ShopGrade", (int)User.ShopGrade);

        // ユーザー名
        PlayerPrefs.SetString("UserName", User.Name);

        PlayerPrefs.SetString("BubblePer", User.BubblePer.ToString());
        PlayerPrefs.SetString("MadamPer", User.MadamPer.ToString());
        PlayerPrefs.SetString("PolicePer", User.PolicePer.ToString());

        PlayerPrefs.SetInt("LoopCount", User.LoopCount);

        // チュートリアルTOP
        PlayerPrefs.SetInt("TutorialTop", User.TutorialTop ? 1 : 0);

        // チュートリアルプレイ
        PlayerPrefs.SetInt("TutorialPlay", User.TutorialPlay ? 1 : 0);
        // チュートリアル闇堕SEなった
        PlayerPrefs.SetInt("TutorialYandereAppear", User.TutorialYandereAppear ? 1 : 0);
        // チュートリアル闇堕行動
        PlayerPrefs.SetInt("TutorialYandere", User.TutorialYandere ? 1 : 0);
        // チュートリアル警察SEなった
        PlayerPrefs.SetInt("TutorialPoliceAppear", User.TutorialPoliceAppear ? 1 : 0);
        // チュートリアル警察行動
        PlayerPrefs.SetInt("TutorialPolice", User.TutorialPolice ? 1 : 0);

        if (_isSave)
        {
            PlayerPrefs.Save();
        }
    }
    /// <summary>
    /// Writes one user value, chosen by its PlayerPrefs key name, and then always flushes. A name
    /// that matches no case writes nothing but still calls Save.
    /// </summary>
    public void SaveUser(string target)
    {
        switch (target)
        {
            // 借金
            case "Debt":
                // Each case label is also the key name, so target is passed straight to the
                // setter.
                PlayerPrefs.SetString(target, User.Debt.ToString());
                break;
            // ユーザー初期化フラグ
            case "UserInit":
                PlayerPrefs.SetInt(target, User.IsInit ? 1 : 0);
                break;
            // ユーザーED到達フラグ
            case "UserEnding":
                PlayerPrefs.SetInt(target, User.IsEnding ? 1 : 0);
                break;
            // サウンドフラグ 
            case "IsSound":
                PlayerPrefs.SetInt(target, User.IsSound ? 1 : 0);
                break;
            // ユーザー開幕フラグ
            case "UserOpening":
                PlayerPrefs.SetInt(target, User.IsOpening ? 1 : 0);
                break;

            // 今日の返済額
            case "RepaymentDebt":
                PlayerPrefs.SetString(target, User.RepaymentDebt.ToString());
                break;
            // 所持金
            case "HaveMoney":
                PlayerPrefs.SetString(target, User.HaveMoney.ToString());
                break;
            // 総売上
            case "TotalSales":
                PlayerPrefs.SetString(target, User.TotalSales.ToString());
                break;
            // 開業何日目
            case "Day":
                PlayerPrefs.SetInt(target, (int)User.Day);
                break;
            // お店の格
            case "ShopGrade":
                PlayerPrefs.SetInt(target, (int)User.ShopGrade);
                break;
            // ユーザー名
            case "UserName":
                PlayerPrefs.SetString(target, User.Name);
                break;
            // 泡有効化
            case "BubblePer":
                PlayerPrefs.SetString(target, User.BubblePer.ToString());
                break;
            // マダム増加
            case "MadamPer":
                PlayerPrefs.SetString(target, User.MadamPer.ToString());
                break;
            // 警察介入
            case "PolicePer":
                PlayerPrefs.SetString(target, User.PolicePer.ToString());
                break;
            // ループ回数
            case "LoopCount":
                PlayerPrefs.SetInt(target, User.LoopCount);
                break;
            // チュートリアルTOP
            case "TutorialTop":
                PlayerPrefs.SetInt(target, User.TutorialTop ? 1 : 0);
                break;
            // チュートリアルプレイ
            case "TutorialPlay":
                PlayerPrefs.SetInt(target, User.TutorialPlay ? 1 : 0);
                break;
            // チュートリアル闇堕SEなった
            case "TutorialYandereAppear":
                PlayerPrefs.SetInt(target, User.TutorialYandereAppear ? 1 : 0);
                break;
            // チュートリアル闇堕行動
            case "TutorialYandere":
                PlayerPrefs.SetInt(target, User.TutorialYandere ? 1 : 0);
                break;
            // チュートリアル警察SEなった
            case "TutorialPoliceAppear":
                PlayerPrefs.SetInt(target, User.TutorialPoliceAppear ? 1 : 0);
                break;
            // チュートリアル警察行動
            case "TutorialPolice":
                PlayerPrefs.SetInt(target, User.TutorialPolice ? 1 : 0);
                break;
        }
        PlayerPrefs.Save();
    }

    /// <summary>
    /// The product loads must come before IsInit is set, because loadProduct gives starter items 30
    /// stock only while IsInit is false. The flag is then saved at once, so later runs keep the
    /// stored stock instead.
    /// </summary>
    void setCSVData()
    {
        // 商品のセット
        SetProductData(ProductType.Drink);
        SetProductData(ProductType.Food);
        SetProductData(ProductType.Dessert);


        // ユーザーのデータが初期化ならボーナスを付ける
        if (!User.IsInit)
        {
            // ユーザー初回結果フラグ on
            User.IsInit = true;
            SaveUser("UserInit");
        }

        // ホストのセット
        SetHostData();

        // ゲストのセット
        setGuestData();
    }


    /// <summary>
    /// Rebuilds one product list from its CSV, skipping row 0. Columns 0 to 8 are ID, name, release
    /// grade, release cost, related product ID, related sales count, buy price, sell price and
    /// description, and int.Parse throws on any non-numeric cell. Each record is merged with saved
    /// values and then assigned to the matching list, after which releaseProductCheck derives the
    /// unlock flags again.
    /// </summary>
    public void SetProductData(ProductType productType)
    {
        switch (productType)
        {
            case ProductType.Drink:
                csvFile = Resources.Load("CSV/product_drink") as TextAsset;
                break;
            case ProductType.Food:
                csvFile = Resources.Load("CSV/product_food") as TextAsset;
                break;
            case ProductType.Dessert:
                csvFile = Resources.Load("CSV/product_dessert") as TextAsset;
                break;
        }
        csvLoadTexts = MyCSV.CSVLoad(ref csvFile, false);
        List<ProductData> dataList = new List<ProductData>();
        for (int i = 1; i < csvLoadTexts.GetLength(0); i++)
        {
            ProductData data = new ProductData();
            data.Type = productType;
            data.ID = int.Parse(csvLoadTexts[i, 0]);
            data.Name = csvLoadTexts[i, 1];
            data.ReleaseShopGrade = int.Parse(csvLoadTexts[i, 2]);
            data.ReleaseCost = int.Parse(csvLoadTexts[i, 3]);
            data.ReleaseRelationProductID = int.Parse(csvLoadTexts[i, 4]);
            data.ReleaseRelationProductSalesCount = int.Parse(csvLoadTexts[i, 5]);
            data.BuyPrice = int.Parse(csvLoadTexts[i, 6]);
            data.SellPrice = int.Parse(csvLoadTexts[i, 7]);
            data.Description = csvLoadTexts[i, 8];

            // This runs before the list is assigned, so loadProduct sees only this record and none
            // of its neighbours.
            this.loadProduct(data);

            dataList.Add(data);
        }
        switch (productType)
        {
            case ProductType.Drink:
                ListDrink = dataList;
                break;
            case ProductType.Food:
                ListFood = dataList;
                break;
            case ProductType.Dessert:
                ListDessert = dataList;
                break;
        }
        // Clears the shared scratch fields before releaseProductCheck runs.
        csvFile = null;
        csvLoadTexts = null;
        this.releaseProductCheck(productType);
    }
    /// <summary>
    /// Merges saved state into one product. The keys join the enum name and the ID: Drink ID 3, for
    /// example, uses ReleaseDrink3, StockDrink3 and TotalSalesCountDrink3.
    /// </summary>
    void loadProduct(ProductData product)
    {
        string type = product.Type.ToString();
        string id = product.ID.ToString();

        int isRelease = PlayerPrefs.GetInt("Release" + type + id, 0);

        // With nothing saved, a product that needs no cost, no related product and grade 1 or
        // lower starts released.
        if (isRelease == 0 && product.ReleaseCost == 0 && product.ReleaseRelationProductID == 0 && product.ReleaseShopGrade <= 1)
        {
            isRelease = 1;
        }
        // ID 1 of each type counts as released even when the saved flag is 0.
        if (isRelease == 0 && product.ID == 1)
        {
            product.IsRelease = true;
        }
        else
        {
            product.IsRelease = isRelease != 0;
        }

        product.StockNum = PlayerPrefs.GetInt("Stock" + type + id, 0);

        // Starting stock: on the first load, while IsInit is false, drinks 1 to 3, food 1 and
        // dessert 1 get 30 units, replacing any saved stock.
        if (!User.IsInit)
        {
            if ((product.Type == ProductType.Drink && (product.ID == 1 || product.ID == 2 || product.ID == 3)) || (product.Type == ProductType.Food && product.ID == 1) || (product.Type == ProductType.Dessert && product.ID == 1))
            {
                product.StockNum = 30;
            }
        }

        product.TotalSalesCount = PlayerPrefs.GetInt("TotalSalesCount" + type + id, 0);

        // Saves and flushes each product, so loading writes the normalized state straight back.
        SaveProduct(product);
    }
    /// <summary>
    /// Works out IsRelease again for a whole list. A product with no related product keeps its
    /// loaded flag. A product with one is released only while the item at list index
    /// ReleaseRelationProductID - 1 has sold at least ReleaseRelationProductSalesCount, replacing
    /// any saved flag. For example, related ID 2 with count 50 releases a drink once
    /// ListDrink[1].TotalSalesCount reaches 50. This indexing needs CSV rows ordered by ID starting
    /// at 1.
    /// </summary>
    void releaseProductCheck(ProductType productType)
    {
        List<ProductData> dataList = new List<ProductData>();

        switch (productType)
        {
            case ProductType.Drink:
                dataList = ListDrink;
                break;
            case ProductType.Food:
                dataList = ListFood;
                break;
            case ProductType.Dessert:
                dataList = ListDessert;
                break;
        }

        foreach (var data in dataList)
        {
            if (data.ReleaseRelationProductID == 0 && data.IsRelease)
            {
                data.IsRelease = true;
            }
            else if (data.ReleaseRelationProductID != 0 && dataList[data.ReleaseRelationProductID - 1].TotalSalesCount >= data.ReleaseRelationProductSalesCount)
            {
                data.IsRelease = true;
            }
            else
            {
                data.IsRelease = false;
            }

            // Writes without flushing; a single Save follows the loop.
            SaveProduct(data, false);
        }

        PlayerPrefs.Save();
    }

    /// <summary>
    /// Writes one product's release flag as 0 or 1, its stock and its sales count under the keys
    /// loadProduct reads. Passing false skips the flush.
    /// </summary>
    public void SaveProduct(ProductData product, bool _isSave = true)
    {
        string type = product.Type.ToString();
        string id = product.ID.ToString();

        PlayerPrefs.SetInt("Release" + type + id, Convert.ToInt32(product.IsRelease));
        PlayerPrefs.SetInt("Stock" + type + id, product.StockNum);
        PlayerPrefs.SetInt("TotalSalesCount" + type + id, product.TotalSalesCount);
        if (_isSave)
        {
            PlayerPrefs.Save();
        }
    }
    /// <summary>
    /// Saves the released products of the lists that GetProductList returns for PurchaseType values
    /// converted from 1, 2 and 3. Unreleased products are skipped, so their stored stock and counts
    /// keep their last saved values.
    /// </summary>
    public void SaveProduct(bool _isSave = true)
    {
        for (int i = 1; i <= 3; i++)
        {
            List<ProductData> productList = IS.GetProductList(MyMethod.FromIntToEnum<PurchaseType>(i));

            foreach (var product in productList)
            {
                if (product.IsRelease)
                {
                    SaveProduct(product, false);
                }
            }
        }
        if (_isSave)
        {
            PlayerPrefs.Save();
        }
    }



    /// <summary>
    /// Rebuilds ListHost from the host CSV, skipping row 0. Each host's stats start at their
    /// minimums. loadHost then applies the saved level, release, employment and injury state and
    /// computes the stats again.
    /// </summary>
    public void SetHostData()
    {
        EnableHostNum = 0;

        csvFile = Resources.Load("CSV/host") as TextAsset;
        csvLoadTexts = MyCSV.CSVLoad(ref csvFile, false);

        ListHost = new List<HostData>();

        for (int i = 1; i < csvLoadTexts.GetLength(0); i++)
        {
            HostData data = new HostData();
            data.ID = int.Parse(csvLoadTexts[i, 0]);
            data.Rare = int.Parse(csvLoadTexts[i, 1]);
            data.ReleaseTotalSales = int.Parse(csvLoadTexts[i, 2]);
            data.EmploymentShopGrade = int.Parse(csvLoadTexts[i, 3]);
            data.ReleaseCost = int.Parse(csvLoadTexts[i, 4]);
            data.LvUpBaseCost = int.Parse(csvLoadTexts[i, 5]);
            data.LvUpCostRate = float.Parse(csvLoadTexts[i, 6]);
            data.ChargePrice = int.Parse(csvLoadTexts[i, 7]);
            data.PhysicalMin = int.Parse(csvLoadTexts[i, 8]);
            data.BrainMin = int.Parse(csvLoadTexts[i, 9]);
            data.CharismaMin = int.Parse(csvLoadTexts[i, 10]);
            data.PhysicalMax = int.Parse(csvLoadTexts[i, 11]);
            data.BrainMax = int.Parse(csvLoadTexts[i, 12]);
            data.CharismaMax = int.Parse(csvLoadTexts[i, 13]);
            // Keeps the largest maximum stat across all hosts. Values from earlier calls remain,
            // because the field is never reset.
            if (HostParamMaxVal < data.PhysicalMax) HostParamMaxVal = data.PhysicalMax;
            if (HostParamMaxVal < data.BrainMax) HostParamMaxVal = data.BrainMax;
            if (HostParamMaxVal < data.CharismaMax) HostParamMaxVal = data.CharismaMax;
            data.Physical = data.PhysicalMin;
            data.Brain = data.BrainMin;
            data.Charisma = data.CharismaMin;
            data.HostName = csvLoadTexts[i, 14];
            data.RealName = csvLoadTexts[i, 15];
            data.Age = csvLoadTexts[i, 16];
            data.Birthday = csvLoadTexts[i, 17];
            data.Stature = float.Parse(csvLoadTexts[i, 18]);
            data.Weight = float.Parse(csvLoadTexts[i, 19]);
            data.Hobby = csvLoadTexts[i, 20];
            data.FormerJob = csvLoadTexts[i, 21];
            data.Introduction = csvLoadTexts[i, 22];

            // セット
            loadHost(data);

            // 得意商品があれば1
            if (!csvLoadTexts[i, 23].IsEmpty() && !int.Parse(csvLoadTexts[i, 24]).IsEmpty())
            {
                // Up to three specialty products are read from the column pairs 23/24, 25/26 and
                // 27/28. Because && stops early, the ID cell is parsed only after the type cell
                // passes its check.
                HostSpecialtyProduct specialtyData = new HostSpecialtyProduct();
                specialtyData.Type = csvLoadTexts[i, 23].FromKeyToEnum<ProductType>();
                specialtyData.ID = int.Parse(csvLoadTexts[i, 24]);
                data.ListSpecialty.Add(specialtyData);
            }
            // 得意商品があれば2
            if (!csvLoadTexts[i, 25].IsEmpty() && !int.Parse(csvLoadTexts[i, 26]).IsEmpty())
            {
                HostSpecialtyProduct specialtyData = new HostSpecialtyProduct();
                specialtyData.Type = csvLoadTexts[i, 25].FromKeyToEnum<ProductType>();
                specialtyData.ID = int.Parse(csvLoadTexts[i, 26]);
                data.ListSpecialty.Add(specialtyData);
            }
            // 得意商品があれば3
            if (!csvLoadTexts[i, 27].IsEmpty() && !int.Parse(csvLoadTexts[i, 28]).IsEmpty())
            {
                HostSpecialtyProduct specialtyData = new HostSpecialtyProduct();
                specialtyData.Type = csvLoadTexts[i, 27].FromKeyToEnum<ProductType>();
                specialtyData.ID = int.Parse(csvLoadTexts[i, 28]);
                data.ListSpecialty.Add(specialtyData);
            }

            // Counted after loadHost, so it reflects saved employment and any injury that has
            // already ended.
            if (data.IsEmployment && !data.IsInjury)
            {
                EnableHostNum++;
            }

            ListHost.Add(data);
        }
    }

    /// <summary>
    /// Interpolates each stat linearly from its minimum at level 1 to its maximum at HostMaxLv,
    /// then floors it. Example: min 10, max 50, HostMaxLv 5 and Lv 3 give a step of 40/4 = 10 and a
    /// stat of 10 + 10 × 2 = 30.
    /// </summary>
    public void SetHostParamater(HostData host)
    {
        float physicalRange = (host.PhysicalMax - host.PhysicalMin) / (float)(HostMaxLv - 1);
        host.Physical = Mathf.FloorToInt(host.PhysicalMin + physicalRange * (host.Lv - 1));
        float brainRange = (host.BrainMax - host.BrainMin) / (float)(HostMaxLv - 1);
        host.Brain = Mathf.FloorToInt(host.BrainMin + brainRange * (host.Lv - 1));
        float charismaRange = (host.CharismaMax - host.CharismaMin) / (float)(HostMaxLv - 1);
        host.Charisma = Mathf.FloorToInt(host.CharismaMin + charismaRange * (host.Lv - 1));
    }
    /// <summary>
    /// Finds the host by ID and updates its stats in place.
    /// </summary>
    public void SetHostParamater(int hostID)
    {
        SetHostParamater(ListHost.FirstOrDefault(data => data.ID == hostID));
    }
    /// <summary>
    /// Merges saved host state, normalizes it and writes it back. Keys take the form Host{id}Lv,
    /// Host{id}Release and so on, and the level defaults to 1.
    /// </summary>
    void loadHost(HostData host)
    {
        string id = host.ID.ToString();

        host.Lv = PlayerPrefs.GetInt("Host" + id + "Lv", 1);
        int isRelease = PlayerPrefs.GetInt("Host" + id + "Release", 0);
        // Because && binds tighter than ||, release is granted when any clause holds. The clauses
        // are: host 1 with no saved flag; a host other than 16 with no saved flag, no sales
        // requirement and grade 1; a host other than 16 once TotalSales reaches ReleaseTotalSales
        // and ShopGrade reaches EmploymentShopGrade; host 16 once LoopCount is 2 or more. A saved
        // 1 is kept in every other case, so this code never withdraws a release. For example, a
        // requirement of 100000 at grade 2 unlocks once sales reach 100000 at grade 2 or higher.
        if (isRelease == 0 && host.ID == 1 || (host.ID != 16 && isRelease == 0 && host.ReleaseTotalSales == 0 && host.EmploymentShopGrade == 1) || (host.ID != 16 && User.TotalSales >= (ulong)host.ReleaseTotalSales && User.ShopGrade >= host.EmploymentShopGrade) || (host.ID == 16 && User.LoopCount >= 2))
        {
            isRelease = 1;
        }
        host.IsRelease = isRelease != 0;
        int isEmployment = PlayerPrefs.GetInt("Host" + id + "Employment", 0);
        // Hosts 1 and 2 count as employed even when the saved flag is 0.
        if (isEmployment == 0 && (host.ID == 1 || host.ID == 2))
        {
            host.IsEmployment = true;
        }
        else
        {
            host.IsEmployment = isEmployment != 0;
        }

        int isInjury = PlayerPrefs.GetInt("Host" + id + "Injury", 0);
        host.IsInjury = isInjury != 0;

        // InjuryDateTime marks when the injury ends. Once that time is earlier than DateTime.Now,
        // the host is treated as recovered and both values are cleared.
        if (!host.IsInjury)
        {
            host.InjuryDateTime = null;
        }
        else
        {
            var injuryDateTimeStr = PlayerPrefs.GetString("Host" + id + "InjuryDateTime", null);
            // 負傷していたはずなのに負傷日時がプレイヤープリフに記録されていない場合
            if (injuryDateTimeStr == null)
            {
                host.IsInjury = false;
                host.InjuryDateTime = null;
            }
            else
            {
                // Reads back the text that SaveHost wrote with ToString, and throws if that text
                // cannot be parsed as a date.
                host.InjuryDateTime = DateTime.Parse(injuryDateTimeStr);
                if (host.InjuryDateTime < DateTime.Now)
                {
                    host.IsInjury = false;
                    host.InjuryDateTime = null;
                }
            }
        }

        // ホストパラメータを得る
        SetHostParamater(host);

        // 保存
        SaveHost(host);
    }
    /// <summary>
    /// Writes one host's level, flags and injury end time, storing an empty string when there is no
    /// end time. Passing false skips the flush.
    /// </summary>
    public void SaveHost(HostData host, bool _isSave = true)
    {
        string id = host.ID.ToString();
        PlayerPrefs.SetInt("Host" + id + "Lv", host.Lv);
        PlayerPrefs.SetInt("Host" + id + "Release", Convert.ToInt32(host.IsRelease));
        PlayerPrefs.SetInt("Host" + id + "Employment", Convert.ToInt32(host.IsEmployment));
        if (!host.InjuryDateTime.HasValue)
        {
            PlayerPrefs.SetString("Host" + id + "InjuryDateTime", string.Empty);
        }
        else
        {
            PlayerPrefs.SetString("Host" + id + "InjuryDateTime", host.InjuryDateTime.ToString());
        }
        PlayerPrefs.SetInt("Host" + id + "Injury", Convert.ToInt32(host.IsInjury));
        if (_isSave)
        {
            PlayerPrefs.Save();
        }
    }
#region
    /// <summary>
    /// Adds one GuestData per CSV row after row 0, holding ID, ClaimCalc and LikeParam, to
    /// ListGuest. The list is not cleared first.
    /// </summary>
    void setGuestData()
    {
        csvFile = Resources.Load("CSV/guest") as TextAsset;
        csvLoadTexts = MyCSV.CSVLoad(ref csvFile, false);

        for (int i = 1; i < csvLoadTexts.GetLength(0); i++)
        {
            GuestData data = new GuestData();
            data.ID = int.Parse(csvLoadTexts[i, 0]);
            data.ClaimCalc = float.Parse(csvLoadTexts[i, 1]);
            data.LikeParam = int.Parse(csvLoadTexts[i, 2]);

            ListGuest.Add(data);
        }
    }
#endregion

    /// <summary>
    /// Any value other than Dessert or Food, Drink included, returns ListDrink. The live list is
    /// returned, so changes to its items affect the shared data.
    /// </summary>
    public List<ProductData> GetProductList(PurchaseType productType)
    {
        switch (productType)
        {
            case PurchaseType.Dessert:
                return ListDessert;
            case PurchaseType.Food:
                return ListFood;
            default:
                return ListDrink;
        }
    }

    /// <summary>
    /// Returns null when no product in that list has the ID.
    /// </summary>
    public ProductData GetProductData(PurchaseType productType, int productID)
    {
        List<ProductData> productList = GetProductList(productType);
        return productList.FirstOrDefault(data => data.ID == productID);
    }

    /// <summary>
    /// Returns null when no host has the ID.
    /// </summary>
    public HostData GetHostData(int _hostID)
    {
        return ListHost.FirstOrDefault(data => data.ID == _hostID);
    }

    /// <summary>
    /// Returns the default GuestData value when no guest has the ID.
    /// </summary>
    public GuestData GetGuestData(int _guestID)
    {
        return ListGuest.FirstOrDefault(_guest => _guest.ID == _guestID);
    }

    /// <summary>
    /// Deletes every user key except UserName and UserOpening, then flushes. It also deletes the
    /// five keys of host IDs 1 to 16 and the three keys of drink IDs 1 to 9 and of food and dessert
    /// IDs 1 to 6. Keys for IDs outside those ranges stay in place.
    /// </summary>
    public void AllInit()
    {
        // ユーザー系
        PlayerPrefs.DeleteKey("UserInit");
        PlayerPrefs.DeleteKey("UserEnding");
        PlayerPrefs.DeleteKey("IsSound");
        PlayerPrefs.DeleteKey("Debt");
        PlayerPrefs.DeleteKey("RepaymentDebt");
        PlayerPrefs.DeleteKey("HaveMoney");
        PlayerPrefs.DeleteKey("TotalSales");
        PlayerPrefs.DeleteKey("Day");
        PlayerPrefs.DeleteKey("ShopGrade");
        PlayerPrefs.DeleteKey("BubblePer");
        PlayerPrefs.DeleteKey("MadamPer");
        PlayerPrefs.DeleteKey("PolicePer");
        PlayerPrefs.DeleteKey("LoopCount");
        PlayerPrefs.DeleteKey("TutorialTop");
        PlayerPrefs.DeleteKey("TutorialPlay");
        PlayerPrefs.DeleteKey("TutorialYandereAppear");
        PlayerPrefs.DeleteKey("TutorialYandere");
        PlayerPrefs.DeleteKey("TutorialPoliceAppear");
        PlayerPrefs.DeleteKey("TutorialPolice");

        for (int i = 1; i <= 16; i++)
        {
            var id = i.ToString();
            PlayerPrefs.DeleteKey("Host" + id + "Lv");
            PlayerPrefs.DeleteKey("Host" + id + "Release");
            PlayerPrefs.DeleteKey("Host" + id + "Employment");
            PlayerPrefs.DeleteKey("Host" + id + "InjuryDateTime");
            PlayerPrefs.DeleteKey("Host" + id + "Injury");
        }

        for (int i = 1; i <= 9; i++)
        {
            PlayerPrefs.DeleteKey("ReleaseDrink" + i.ToString());
            PlayerPrefs.DeleteKey("StockDrink" + i.ToString());
            PlayerPrefs.DeleteKey("TotalSalesCountDrink" + i.ToString());
        }

        for (int i = 1; i <= 6; i++)
        {
            PlayerPrefs.DeleteKey("ReleaseFood" + i.ToString());
            PlayerPrefs.DeleteKey("StockFood" + i.ToString());
            PlayerPrefs.DeleteKey("TotalSalesCountFood" + i.ToString());
        }

        for (int i = 1; i <= 6; i++)
        {
            PlayerPrefs.DeleteKey("ReleaseDessert" + i.ToString());
            PlayerPrefs.DeleteKey("StockDessert" + i.ToString());
            PlayerPrefs.DeleteKey("TotalSalesCountDessert" + i.ToString());
        }

        PlayerPrefs.Save();

        // When called from loadUser, the instance is already registered, so this returns at once
        // and loadUser goes on reading the deleted keys as defaults.
        Awake();
    }

    void debugSet()
    {
        debugInit();
        debugUser();
    }

    void debugInit()
    {

    }

    void debugUser()
    {
    }

    void logOutput()
    {

    }

    /// <summary>
    /// Adds 10,000,000 to HaveMoney and saves only that key.
    /// </summary>
    public void TestDeviceAddMoney()
    {
        User.HaveMoney += 10000000;
        SaveUser("HaveMoney");

        Awake();
    }

    /// <summary>
    /// Moves forward one day, saving only the Day key.
    /// </summary>
    public void TestDeviceAddDay()
    {
        User.Day++;
        SaveUser("Day");

        Awake();
    }

    /// <summary>
    /// Adds 5,000,000 to today's repayment and saves only that key.
    /// </summary>
    public void TestDeviceAddRepaymentMoney()
    {
        User.RepaymentDebt += 5000000;
        SaveUser("RepaymentDebt");

        Awake();
    }

    // バブル最大
    public void TestDeviceBubbleMax()
    {
        User.BubblePer = 100;
        SaveUser("BubblePer");
    }

    // マダム99
    public void TestDeviceMadam99()
    {
        User.MadamPer = 99.9f;
        SaveUser("MadamPer");
    }

    // 公安介入99
    public void TestDevicePolice99()
    {
        User.PolicePer = 99.9f;
        SaveUser("PolicePer");
    }

    // お店の格をセット
    public void TestDeviceShoGrade(int shopGrade)
    {
        // The int is stored as uint here, and SaveUser casts it back to int for PlayerPrefs.
        User.ShopGrade = (uint)shopGrade;
        SaveUser("ShopGrade");
    }


    // 商品を全解放
    public void TestDeviceProductAllReleae()
    {
        // A TotalSalesCount of 1000 meets any relation threshold up to 1000, so the next
        // releaseProductCheck keeps dependent products released. Each SaveProduct call flushes on
        // its own.
        foreach (var product in ListDrink)
        {
            product.IsRelease = true;
            product.TotalSalesCount = 1000;
            SaveProduct(product);
        }
        foreach (var product in ListFood)
        {
            product.IsRelease = true;
            product.TotalSalesCount = 1000;
            SaveProduct(product);
        }
        foreach (var product in ListDessert)
        {
            product.IsRelease = true;
            product.TotalSalesCount = 1000;
            SaveProduct(product);
        }
    }

    // ホストを全解放
    public void TestDeviceHostAllReleae()
    {
        // Marks every loaded host as released and saves each one with a flush. loadHost keeps a
        // saved release flag on later loads.
        foreach (var host in ListHost)
        {
            host.IsRelease = true;
            SaveHost(host);
        }
    }
}

/// <summary>
/// Holds four UILabel references, named for the user name, day, debt and money.
/// </summary>
class CommonHeaderData
{
    public UILabel LabelUserName;
    public UILabel LabelDay;
    public UILabel LabelDebt;
    public UILabel LabelHaveMoney;
}
