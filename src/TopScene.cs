/*
 * Runs the top scene, where the player hires and levels hosts, buys stock, upgrades the shop, and
 * opens the menu, credits and help before starting a business day. Start builds the background for
 * the current shop grade, registers sounds, loads the help CSV, and after one second may open one
 * tutorial. Icon buttons are bound to scene methods by name through MyButton.SetMethod.
 * DisplayContent records the chosen panel in displayContent, and CloseContent switches on that
 * value to undo it. On a first run, flags checked by ChkTutorialState and set by OpenTutoriai
 * decide which presses do anything, until GameStart saves TutorialTop and loads the Play scene.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using EasyEditor;

public class TopScene : MonoBehaviour
{
    /// <summary>
    /// Panel currently open. DisplayContent sets it and displayContentHeader reads it, so both must
    /// see the same value. CloseContent switches on it and then resets it to None.
    /// </summary>
    private ContentType displayContent;

    // チュートリアル
    [SerializeField] private GameObject tutorialWindow; // チュートリアルウィンドウ
    [SerializeField] private UILabel tutorialLabel; // チュートリアル用ラベル
    /// <summary>
    /// GameStart stops this button's attention tween and turns off its collider, so the start can
    /// only be triggered once.
    /// </summary>
    [SerializeField] private GameObject btnStartObj; // ゲームスタートボタンオブジェクト

    // 共通
    [Inspector(group = "LockWindow")] [SerializeField] private GameObject lockWindow;

    // 各コンテンツ共通
    [Inspector(group = "Content Header")] [SerializeField] private GameObject contentHeader;
    /// <summary>
    /// Extra header that is shown only while the Help panel is open.
    /// </summary>
    [SerializeField] private GameObject contentHeaderHelp;

    // コンテンツ：雇われ店長/派遣
    [Inspector(group = "Content Emproyment")] [SerializeField] private GameObject contentEmproyment; // Emproymentメインコンテンツ
    /// <summary>
    /// Holds a "Table" child with the template HostIconBase, which displayEmproyment clones once
    /// per host.
    /// </summary>
    [SerializeField] private GameObject scrollEmproyment; // Emproyment用Scrollコンテンツ
    /// <summary>
    /// Panel shown instead of the level-up tween when a host is hired for the first time.
    /// CloseHostEmproymentEffect hides it.
    /// </summary>
    [SerializeField] private GameObject effectEmproyment; // レベルアップエフェクト
    /// <summary>
    /// Confirmation panel for ending a host's injury by watching a video ad. Its BeforeFrame is
    /// shown when it opens and its AfterFrame after recovery.
    /// </summary>
    [SerializeField] private GameObject movieAdYandere;

    // コンテンツ：昇段/改装
    [Inspector(group = "Content Gradeup")] [SerializeField] private GameObject contentGradeup;
    /// <summary>
    /// Upgrade effect object. ieGradeupEffect1 creates it for each upgrade and contentGradeupMCInit
    /// destroys it.
    /// </summary>
    private GameObject contentGradeupMC;

    // コンテンツ：購入/商店
    [Inspector(group = "Content Purchase")] [SerializeField] private GameObject contentPurchase;
    /// <summary>
    /// Parent of the three product grids. The drink, food and dessert parents below are its tab
    /// pages, and PurchaseTab keeps exactly one of them active.
    /// </summary>
    [SerializeField] private GameObject contentPurchaseList; // Purchase用商品一覧部
    /// <summary>
    /// Icons created under this parent are named "Product" plus type plus two-digit ID.
    /// setProductIconStockNum finds them again by that name.
    /// </summary>
    [SerializeField] private GameObject purchaseDrinkParrent; // Purchase用ドリンク親オブジェクト
    [SerializeField] private GameObject purchaseFoodParrent; // Purchase用フード親オブジェクト
    [SerializeField] private GameObject purchaseDessertParrent; // Purchase用デザート親オブジェクト

    // コンテンツ：救済/ご融資
    [Inspector(group = "Content Relief")] [SerializeField] private GameObject contentRelief;

    // コンテンツ：支配人宣言
    [Inspector(group = "Content Menu")] [SerializeField] private GameObject contentMenu;
    [SerializeField] private GameObject contentCredit;
    /// <summary>
    /// Set only when the Menu panel is drawn in displayContentHeader. soundOnOff writes to this
    /// sprite, so it needs the menu to have been shown at least once.
    /// </summary>
    private UISprite BGMUIS;

    // コンテンツ：ゲームヘルプ
    [Inspector(group = "Content Help")] [SerializeField] private GameObject contentHelp;
    [SerializeField] private GameObject scrollHelp;
    /// <summary>
    /// Rows built fresh by readHelp each time Help opens, and destroyed by closeHelp when it
    /// closes.
    /// </summary>
    private GameObject[] HelpQA;
    private TextAsset csvFile; // CSVファイル
    /// <summary>
    /// One row per help entry. Column 0 is the question and column 1 is the answer.
    /// </summary>
    private string[,] csvLoadTexts; // CSVの内容

    // URL
    [SerializeField] private string ReviewURL;
    [SerializeField] private string TwitterURL;
    [SerializeField] private string LINEURL;
    [SerializeField] private string DeveloperURL;

    /// <summary>
    /// Common header found by its "CommonHeader" tag on first need and cached. It is hidden while
    /// Help is open and shown again when Help closes.
    /// </summary>
    private GameObject CommonHeaderObj;
    /// <summary>
    /// Background for the current shop grade. ieGradeupEffect2 destroys it and rebuilds it from the
    /// new grade's prefab.
    /// </summary>
    private GameObject titleStgBgObj;

    // 雇われ店長/派遣用
    private bool isFirstGenEmproyment = false; // 初回判定用フラグ
    private GameObject replaceHostDetail = null; // 雇われ店長画像
    /// <summary>
    /// Non-null while a host detail panel exists. DisplayHostDetail refuses to open a second one,
    /// and CloseHostDetail destroys it and clears this field.
    /// </summary>
    private GameObject hostDetailObj = null; // ホスト・・・・詳細UIオブジェクト

    // 購入/商店用
    private PurchaseType displayPurchaseTab; // 購入/商店タブ状態
    /// <summary>
    /// Same role as isFirstGenEmproyment, for the product icons.
    /// </summary>
    private bool isFirstGenPurchase = false; // 初回判定用フラグ

    private GameObject productDetailObj = null; // 購入/商店用ProductDetailオブジェクト
    private GameObject replaceProductDetail = null; // Product画像
    /// <summary>
    /// Quantity chosen in the purchase detail panel. It always stays between 0 and
    /// productBuyMaxNum.
    /// </summary>
    private int productBuyNum = 0; // 商品購入数格納用
    /// <summary>
    /// Largest quantity the player can buy now. It is limited both by money and by the remaining
    /// stock room (see calcProductBuyMaxNum).
    /// </summary>
    private int productBuyMaxNum = 0; // 商品購入上限数格納用
    /// <summary>
    /// Product shown in the detail panel. It is null whenever that panel is closed.
    /// </summary>
    private ProductData productDetail = null; // 商品データ

    // 改装/昇級用
    private ulong gradeupNeedCost = 0;
    private ulong gradeupNeedRepayment = 0;
    private string gradeupSerifu;

    // 救済用
    private int recoveryHostID;

    // チュートリアル用
    private string openTutorialType;

    // チュートリアル用アロー
    private GameObject tutorialArrow;

    /// <summary>
    /// Starts the screen fade-in in Awake, so it begins before any Start work.
    /// </summary>
    void Awake()
    {
        // フェードイン
        MyEffect.FadeInNGUI(1f, 0f);
    }

    /// <summary>
    /// The background and the banner are set up before the Ending check. The Ending path therefore
    /// still creates them before it leaves.
    /// </summary>
    void Start()
    {
        // 改装状態に応じた背景にする
        titleStgBgObj = MyObjectNGUI.InstantiateNGUI("LCContainer1", "Prefabs/Top/StgBg" + AppDataManager.IS.User.ShopGrade.ToString(), Vector3.one, new Vector3(-80f, 446f, 0f));

        // バナーチェック
        AdsManager.instance.ctrlShowBanner(1);

        // The Ending scene load is requested, and the rest of Start does not run.
        if (AppDataManager.IS.User.IsEnding)
        {
            // When the ending is pending, Start stops after requesting that scene. Audio, button
            // state, the common header, the CSV and the tutorial coroutine are not set up.
            AppManager.IS.LoadScene("Ending");
            return;
        }

        // BGM再生
        MyAudioManager.IS.SetData("BGM_top", MyAudioType.Bgm, true, true, AppManager.IS.BGMVolume);
        // Every SE_* clip that later Play calls use by key is registered here. soundOnOff repeats
        // this same list when sound is switched back on.
        MyAudioManager.IS.Play("BGM_top");
        MyAudioManager.IS.SetData("SE_gradeup", MyAudioType.SE, false, true);
        MyAudioManager.IS.SetData("SE_button", MyAudioType.SE, false, true);
        MyAudioManager.IS.SetData("SE_cancel", MyAudioType.SE, false, true);
        MyAudioManager.IS.SetData("SE_coin", MyAudioType.SE, false, true);
        MyAudioManager.IS.SetData("SE_regi", MyAudioType.SE, false, true);
        MyAudioManager.IS.SetData("SE_open", MyAudioType.SE, false, true);
        MyAudioManager.IS.SetData("SE_number", MyAudioType.SE, false, true);
        MyAudioManager.IS.SetData("SE_levelup", MyAudioType.SE, false, true);

        // Until the Start tutorial flag is set, button input is turned off. OpenTutoriai turns it
        // back on when it shows the intro window.
        if (ChkTutorialState("Start"))
        {
            // ボタンを使用可能状態にする
            MyButtonManager.IS.SetUseState(true);
        }
        else
        {
            // ボタンを使用不可能状態にする
            MyButtonManager.IS.SetUseState(false);
        }

        // 共通UIを必要な場所に配置する
        AppManager.IS.GenCommonHeader();

        // The help CSV is parsed once per scene. readHelp only reads csvLoadTexts and never
        // reloads the file.
        csvFile = Resources.Load("CSV/help") as TextAsset;
        csvLoadTexts = MyCSV.CSVLoad(ref csvFile); // CSVを読み込む

        // チュートリアルチェック
        StartCoroutine(ieTutorial());
    }

    /// <summary>
    /// After one second, opens at most one tutorial. The intro has priority, then Yandere, then
    /// Police. Each of the last two needs its "Appear" flag set and its done flag still false.
    /// </summary>
    private IEnumerator ieTutorial()
    {
        yield return new WaitForSeconds(1f);

        if (!ChkTutorialState("Start"))
        {
            // イントロダクションチュートリアル
            OpenTutoriai("Start");
        }
        else if (!AppDataManager.IS.User.TutorialYandere && AppDataManager.IS.User.TutorialYandereAppear)
        {
            // ヤンデレ警告チュートリアル
            OpenTutoriai("Yandere");
        }
        else if (!AppDataManager.IS.User.TutorialPolice && AppDataManager.IS.User.TutorialPoliceAppear)
        {
            // ポリスチュートリアル
            OpenTutoriai("Police");
        }

        // インタースティシャル広告
        if (AppManager.IS.TopIntersAd)
        {
            // Clearing the flag means later runs of this coroutine skip the interstitial until the
            // flag is true again.
            AdsManager.instance.ctrlShowInters(true, 9999f);
            AppManager.IS.TopIntersAd = false;
        }
    }

    #region UI操作系メソッド
    // ロックウィンドウ展開
    private void displayLockWindow(string message = null)
    {
        if (MyMethod.IsEmpty(message))
        {
            // A null or empty message falls back to a generic error text.
            message = "发生了错误。";
        }

        lockWindow.transform.FindChild("Frame/LabelMsg").gameObject.GetComponent<UILabel>().text = message;
        lockWindow.SetActive(true);

        lockWindow.transform.FindChild("Frame").gameObject.GetComponent<TweenScale>().PlayForward();

        // Turns on UI-type buttons so the lock window's own close button responds.
        MyButtonManager.IS.SetUseState(true, MyButtonType.UI);
    }

    // ロックウィンドウクローズ
    public void CloseLockWindow()
    {
        MyAudioManager.IS.Play("SE_cancel");

        // Plays the frame's scale tween in reverse, then waits 0.5 s in the coroutine before
        // deactivating, so the shrink animation can finish.
        lockWindow.transform.FindChild("Frame").gameObject.GetComponent<TweenScale>().PlayReverse();

        StartCoroutine(ieCloseLockWindow());
    }

    private IEnumerator ieCloseLockWindow()
    {
        yield return new WaitForSeconds(0.5f);

        lockWindow.SetActive(false);

        // Re-enables input with the default type once the window is gone.
        MyButtonManager.IS.SetUseState(true);
    }
    #endregion

    #region 主要UI制御系メソッド

    #region 全体
    // 表示するコンテンツを判別
    public void DisplayContent(string content)
    {
        // The first part lets only "Employment" through before the HostScout step. The second part
        // refuses every content once HostScout has been shown but TutorialTop is not yet saved.
        // After GameStart saves TutorialTop, ChkTutorialState returns true for every step and all
        // content passes.
        if ((!ChkTutorialState("HostScout") && content != "Employment") || (ChkTutorialState("HostScout") && !AppDataManager.IS.User.TutorialTop))
        {
            MyButtonManager.IS.SetUseState(true, MyButtonType.UI);
            return;
        }

        // Relief, Menu, Credit and Help only record the panel here; displayContentHeader then
        // shows Menu, Credit and Help. An unrecognised string leaves displayContent unchanged and
        // redraws the header for the previous value.
        switch (content)
        {
            case "Employment": // 雇われ店長/派遣
                displayContent = ContentType.Emproyment;
                displayEmproyment();
                break;

            case "Gradeup": // 昇段/改装
                displayContent = ContentType.Gradeup;
                displayGradeup();
                break;

            case "Purchase": // 購入/商店
                displayContent = ContentType.Purchase;
                displayPurchase();
                break;

            case "Relief": // 救済/ご融資
                displayContent = ContentType.Relief;
                break;

            case "Menu": // 支配人宣言
                displayContent = ContentType.Menu;
                break;

            case "Credit": // 支配人クレジット
                displayContent = ContentType.Credit;
                break;

            case "Help": // ゲームヘルプ
                displayContent = ContentType.Help;
                break;
        }

        // The header is redrawn after displayContent is set, because displayContentHeader reads
        // that field.
        displayContentHeader();
        MyAudioManager.IS.Play("SE_button");
        MyButtonManager.IS.SetUseState(true, MyButtonType.UI);
    }

    // コンテンツクローズメソッド
    public void CloseContent()
    {
        switch (displayContent)
        {
            case ContentType.Emproyment: // 雇われ店長/派遣
                // During the tutorial, the employment panel cannot close until the HostScoutClose
                // step has run.
                if (!ChkTutorialState("HostScoutClose"))
                {
                    MyButtonManager.IS.SetUseState(true, MyButtonType.UI);
                    return;
                }
                contentEmproyment.SetActive(false);
                scrollEmproyment.SetActive(false);

                // The first close after that step opens the ShopOpen tutorial, which points the
                // player at the start button.
                if (!ChkTutorialState("ShopOpen"))
                {
                    // チュートリアル喉仏前
                    OpenTutoriai("ShopOpen");
                }
                break;

            case ContentType.Gradeup: // 昇段/改装
                contentGradeup.SetActive(false);
                // Gradeup clears its cached cost data, so the next open recomputes it from the
                // current grade.
                initGradeupJudgeData();
                break;

            case ContentType.Purchase: // 購入/商店
                contentPurchase.SetActive(false);
                contentPurchaseList.SetActive(false);
                break;

            case ContentType.Relief: // 救済/ご融資
                break;

            case ContentType.Menu: // 支配人宣言
                contentMenu.SetActive(false);
                break;
            case ContentType.Credit: // 支配人クレジット
                contentCredit.SetActive(false);
                break;

            case ContentType.Help: // ゲームヘルプ
                contentHelp.SetActive(false);
                contentHeaderHelp.SetActive(false);
                scrollHelp.SetActive(false);
                // The common header is found by tag if it is not cached yet. Either way it is
                // reactivated, because the Help open hid it.
                if (!CommonHeaderObj)
                {
                    CommonHeaderObj = GameObject.FindWithTag("CommonHeader");
                    CommonHeaderObj.SetActive(true);
                }
                else
                {
                    CommonHeaderObj.SetActive(true);
                }
                // Destroys the Q&A rows, since readHelp builds a new set on every open.
                closeHelp();
                break;
        }

        // Every close path ends with no panel recorded, the shared header hidden, and UI input
        // enabled.
        displayContent = ContentType.None;
        contentHeader.SetActive(false);
        MyAudioManager.IS.Play("SE_cancel");
        MyButtonManager.IS.SetUseState(true, MyButtonType.UI);
    }

    // コンテンツヘッダー変更メソッド
    private void displayContentHeader()
    {
        switch (displayContent)
        {
            case ContentType.Emproyment: // 雇われ店長/派遣
                // Employment and Purchase reuse one shared header, swapping its title sprite,
                // character sprite and speech text.
                contentHeader.transform.FindChild("Title").gameObject.GetComponent<UISprite>().spriteName = "title_offer";
                contentHeader.transform.FindChild("Chara").gameObject.GetComponent<UISprite>().spriteName = "offer_chara";
                contentHeader.transform.FindChild("WordFrame/LabelWord").gameObject.GetComponent<UILabel>().text = "我给你找到未来能成大器的牛郎， 养育他们……不过要收下相应的报酬……";
                contentHeader.SetActive(true);
                break;

            case ContentType.Purchase: // 購入/商店
                contentHeader.transform.FindChild("Title").gameObject.GetComponent<UISprite>().spriteName = "title_shop";
                contentHeader.transform.FindChild("Chara").gameObject.GetComponent<UISprite>().spriteName = "shop_chara";
                contentHeader.transform.FindChild("WordFrame/LabelWord").gameObject.GetComponent<UILabel>().text = "呵呵呵…可以比所有的店价格更加良心哦……\n今天要进什么货？ ";
                contentHeader.SetActive(true);
                break;

            case ContentType.Menu: // 支配人宣言
                contentMenu.SetActive(true);
                // The sales and repayment totals are formatted with JpDigit for display.
                contentMenu.transform.FindChild("Sell").gameObject.GetComponent<UILabel>().text = AppDataManager.IS.User.TotalSales.ToString().JpDigit(true);
                contentMenu.transform.FindChild("Repayment").gameObject.GetComponent<UILabel>().text = AppDataManager.IS.User.RepaymentDebt.ToString().JpDigit(true);

                // BGMのオンオフ
                BGMUIS = contentMenu.transform.FindChild("BGM").gameObject.GetComponent<UISprite>();
                if (AppDataManager.IS.User.IsSound)
                {
                    BGMUIS.spriteName = "sound_on";
                }
                else
                {
                    BGMUIS.spriteName = "sound_off";
                }
                break;

            case ContentType.Credit: // 支配人クレジット
                // Credit hides the Menu panel while it is shown. Closing Credit only hides the
                // credit panel.
                contentMenu.SetActive(false);
                contentCredit.SetActive(true);
                break;

            case ContentType.Help: // ゲームヘルプ
                contentHelp.SetActive(true);
                contentHeaderHelp.SetActive(true);
                scrollHelp.SetActive(true);
                if (!CommonHeaderObj)
                {
                    CommonHeaderObj = GameObject.FindWithTag("CommonHeader");
                    // Help uses its own header (contentHeaderHelp), so the common header is hidden
                    // and CloseContent restores it.
                    CommonHeaderObj.SetActive(false);
                }
                else
                {
                    CommonHeaderObj.SetActive(false);
                }
                readHelp();
                break;

            default:
                // Gradeup and Relief have no case here, so they fall into default and the shared
                // header is hidden.
                contentHeader.SetActive(false);
                break;
        }
    }
    #endregion

    #region 雇われ店長/派遣
    // 雇われ店長/派遣画面展開
    private void displayEmproyment()
    {
        // These are paths into one template hierarchy. hostIconObj and hostIconOpenObj are
        // children of hostIconBaseObj, so every change below edits the template itself.
        GameObject parentObj = scrollEmproyment.transform.FindChild("Table").gameObject; // 親テーブルオブジェクト
        GameObject hostIconBaseObj = scrollEmproyment.transform.FindChild("Table/HostIconBase").gameObject; // ホストアイコンベースオブジェクト
        GameObject hostIconOpenObj = hostIconBaseObj.transform.FindChild("Open").gameObject; // 解禁されたホストのアイコンオブジェクト
        GameObject hostIconObj = hostIconOpenObj.transform.FindChild("ImgHost").gameObject; // ホストアイコン用オブジェクト

        if (!isFirstGenEmproyment)
        {
            isFirstGenEmproyment = true;

            // ホストの人数分アイコンを生成する
            foreach (HostData data in AppDataManager.IS.ListHost)
            {
                // ホスト入院中アイコン非表示
                hostIconBaseObj.transform.FindChild("Care").gameObject.SetActive(false);

                // ホストのアイコンを取得
                hostIconObj.GetComponent<UISprite>().spriteName = "Iconoffer_host_" + data.ID.ZeroFill(2);

                // Locked and unlocked hosts both stay clickable and both bind DisplayHostDetail
                // with the host ID. For a locked host, that method shows the unlock condition.
                if (data.IsRelease)
                {
                    // 解禁されているホストは表示する
                    hostIconBaseObj.transform.FindChild("Close").gameObject.SetActive(false);

                    // 解禁されているホストはクリックできるようにする
                    hostIconObj.GetComponent<BoxCollider>().enabled = true;
                    hostIconObj.GetComponent<MyButton>().SetMethod(MyButtonTargetType.SceneManager, null, "DisplayHostDetail", MyButtonArgumentType.Int, null, data.ID);

                    // ホスト表示確認オブジェクト
                    hostIconOpenObj.SetActive(true);
                }
                else
                {
                    // クリックできるようにする
                    hostIconObj.GetComponent<BoxCollider>().enabled = true;

                    // ホスト表示確認オブジェクト
                    hostIconBaseObj.transform.FindChild("Close").gameObject.SetActive(true);

                    // 解禁されていないホストはクリックしたら解禁条件説明が出る様にする
                    hostIconObj.GetComponent<MyButton>().SetMethod(MyButtonTargetType.SceneManager, null, "DisplayHostDetail", MyButtonArgumentType.Int, null, data.ID);
                }

                // Hired hosts get the level-up cost sprite and the "already" mark.
                if (data.IsEmployment)
                {
                    // 雇用状態によってコストランク背景を変更
                    hostIconOpenObj.transform.FindChild("CostTitle").gameObject.GetComponent<UISprite>().spriteName = "Iconoffer_levelup";
                    hostIconOpenObj.transform.FindChild("MarkAlready").gameObject.SetActive(true);

                    // ホストの怪我中であれば照射
                    if (data.IsInjury)
                    {
                        hostIconBaseObj.transform.FindChild("Care/LabelTime").gameObject.GetComponent<HostInJurtTimer>().hostID = data.ID;
                        hostIconBaseObj.transform.FindChild("Care").gameObject.SetActive(true);
                        hostIconBaseObj.transform.FindChild("Care").gameObject.GetComponent<MyButton>().SetMethod(MyButtonTargetType.SceneManager, null, "OpenHostInjuryAdConfirm", MyButtonArgumentType.Int, null, data.ID);
                    }
                }
                else
                {
                    // 雇用状態によってコストランク背景を変更
                    hostIconOpenObj.transform.FindChild("CostTitle").gameObject.GetComponent<UISprite>().spriteName = "Iconoffer_scout";
                    hostIconOpenObj.transform.FindChild("MarkAlready").gameObject.SetActive(false);
                }

                // コストの単位を決める               
                string costUnit = null;
                  // The cost is shown in units of 10,000 yen, and switched to units of 100,000,000
                  // yen once that figure reaches 10,000. For example, 22,000 becomes 2.2 with the
                  // 万 unit, and 150,000,000 becomes 15,000 and then 1.5 with the 亿 unit.
                  float cost = ((float)getHostCost(data) / 10000f);

                if (cost >= 10000)
                {
                    cost = cost / 10000;
                    costUnit = "亿円";
                }
                else
                {
                    costUnit = "万円";
                }

                // Hosts at HostMaxLv show "Lv.MAX." instead of a cost.
                if (data.Lv >= AppDataManager.IS.HostMaxLv)
                {
                    hostIconOpenObj.transform.FindChild("LabelCost").gameObject.GetComponent<UILabel>().text = "Lv.MAX.";
                }
                else
                {
                    hostIconOpenObj.transform.FindChild("LabelCost").gameObject.GetComponent<UILabel>().text = cost.ToString() + costUnit;
                }

                // 各種ホストの情報を設定する
                hostIconOpenObj.transform.FindChild("LabelName").gameObject.GetComponent<UILabel>().text = data.HostName;

                // Lvを取得して設定する
                hostIconOpenObj.transform.FindChild("LabelLv").gameObject.GetComponent<UILabel>().text = data.Lv.ToString();

                // ホストの人数分ページを増やして配置する準備をする
                GameObject iconbase = MyObjectNGUI.InstantiateNGUI(ref parentObj, ref hostIconBaseObj);

                // アイコンのゲームオブジェクトにナンバリングを行う
                iconbase.name = "HostIcon" + data.ID.ZeroFill(2);

                iconbase.SetActive(true);
            }
        }

        contentEmproyment.SetActive(true);
        scrollEmproyment.SetActive(true);

        MyButtonManager.IS.SetUseState(true, MyButtonType.UI);

        // チュートリアル状態であればスクロールを禁止する
        if (!ChkTutorialState("HostScout"))
        {
            OpenTutoriai("HostScout");
            scrollEmproyment.GetComponent<UIScrollView>().enabled = false;
        }
    }

    // ホスト怪我中の表記を更新するメソッド
    public void HostInJuryViewUpdate(int hostID)
    {
        // Finds the icon clone by name and hides its injury overlay after a recovery.
        GameObject hostObj = GameObject.Find("HostIcon" + hostID.ZeroFill(2)).gameObject;
        hostObj.transform.FindChild("Care").gameObject.SetActive(false);
        MyButtonManager.IS.SetUseState(true, MyButtonType.All);
    }

    // ホスト詳細画面表示処理
    public void DisplayHostDetail(int hostID)
    {
        // Only one detail panel can exist at a time. Extra presses just re-enable input.
        if (hostDetailObj)
        {
            MyButtonManager.IS.SetUseState(true, MyButtonType.UI);
            return;
        }

        // チュートリアル状態であればキャラクター変遷、詳細表示以外禁止
        if (!ChkTutorialState("HostScoutDetail") && hostID != 3)
        {
            MyButtonManager.IS.SetUseState(true, MyButtonType.UI);
            return;
        }

        // Between the detail step and ShopOpen, the tutorial allows no new detail panel.
        if (ChkTutorialState("HostScoutDetail") && !ChkTutorialState("ShopOpen"))
        {
            MyButtonManager.IS.SetUseState(true, MyButtonType.UI);
            return;
        }

        HostData data = AppDataManager.IS.ListHost.FirstOrDefault(host => host.ID == hostID);

        // データがなければreturn;
        if (data == null)
        {
            MyButtonManager.IS.SetUseState(true, MyButtonType.UI);
            return;
        }

        // Locked hosts show an unlock condition in the lock window instead of a panel. The listed
        // IDs need a total-sales figure. Hosts 6, 9 and 12 need shop grades 2, 3 and 4. Any other
        // ID gets a placeholder text.
        if (!data.IsRelease)
        {
            string message = string.Empty;
            switch (hostID)
            {
                case 4:
                case 5:
                case 7:
                case 8:
                case 10:
                case 11:
                case 13:
                case 14:
                case 15:
                    message += "营业额超过"
                             + data.ReleaseTotalSales.ToString().JpDigit(true)
                             + "便可以挖角。";
                    break;
                case 6:
                    message += "改装到Lv2便可以雇佣。";
                    break;
                case 9:
                    message += "改装到Lv3便可以雇佣。";
                    break;
                case 12:
                    message += "改装到Lv4便可以雇佣。";
                    break;
                default:
                    message += "？？？？？";
                    break;
            }
            displayLockWindow(message);
            MyAudioManager.IS.Play("SE_button");
            MyButtonManager.IS.SetUseState(true, MyButtonType.UI);

            return;
        }

        // Loads the panel and a per-host atlas prefab, then points both image sprites' atlases at
        // it through replacement. CloseHostDetail destroys this atlas and unloads unused assets.
        hostDetailObj = MyObjectNGUI.InstantiateNGUI("Root", "Prefabs/HostDetail/HostDetailPanel");
        replaceHostDetail = Instantiate(Resources.Load("Prefabs/HostDetail/_Atlas_HostDetail" + data.ID.ToString())) as GameObject;
        hostDetailObj.transform.FindChild("Container/HostImg").gameObject.GetComponent<UIAtlas>().replacement = replaceHostDetail.GetComponent<UIAtlas>();
        hostDetailObj.transform.FindChild("Container/HostImg").gameObject.GetComponent<UISprite>().spriteName = "offer_host_" + data.ID.ZeroFill(2);

        hostDetailObj.transform.FindChild("Container/WordImg").gameObject.GetComponent<UIAtlas>().replacement = replaceHostDetail.GetComponent<UIAtlas>();
        hostDetailObj.transform.FindChild("Container/WordImg").gameObject.GetComponent<UISprite>().spriteName = "offer_host_" + data.ID.ZeroFill(2) + "_text";

        setHostDetailContent(hostID);

        hostDetailObj.SetActive(true);
        MyAudioManager.IS.Play("SE_button");
        MyButtonManager.IS.SetUseState(true, MyButtonType.UI);

        // チュートリアル
        if (!ChkTutorialState("HostScoutDetail"))
        {
            OpenTutoriai("HostScoutDetail");
        }
    }

    // HostDetailの内容をセットする
    private void setHostDetailContent(int hostID)
    {
        // Fills the detail panel from the host's current data. EmproymentExec calls it again after
        // a purchase to refresh the panel.
        HostData data = AppDataManager.IS.ListHost.FirstOrDefault(host => host.ID == hostID);

        // Hired hosts show level-up artwork and unhired hosts show offer artwork.
        if (data.IsEmployment)
        {
            hostDetailObj.transform.FindChild("Container/CostTitleImg").gameObject.GetComponent<UISprite>().spriteName = "text_levelup";
            hostDetailObj.transform.FindChild("Container/BtnExec").gameObject.GetComponent<UISprite>().spriteName = "button_offer_levelup";
        }
        else
        {
            hostDetailObj.transform.FindChild("Container/CostTitleImg").gameObject.GetComponent<UISprite>().spriteName = "text_offer";
            hostDetailObj.transform.FindChild("Container/BtnExec").gameObject.GetComponent<UISprite>().spriteName = "button_offer_offer";
        }

        // At max level the exec button's collider is off. Otherwise the button is bound to
        // EmproymentExec with this host's ID.
        if (data.Lv >= AppDataManager.IS.HostMaxLv)
        {
            hostDetailObj.transform.FindChild("Container/BtnExec").gameObject.GetComponent<BoxCollider>().enabled = false;
        }
        else
        {
            hostDetailObj.transform.FindChild("Container/BtnExec").gameObject.GetComponent<MyButton>().SetMethod(MyButtonTargetType.SceneManager, null, "EmproymentExec", MyButtonArgumentType.Int, null, data.ID);
        }

        // ホストステータス情報を表示
        hostDetailObj.transform.FindChild("Container/StatusWindow/LabelName").gameObject.GetComponent<UILabel>().text = data.HostName + "(" + data.RealName + ")";
        hostDetailObj.transform.FindChild("Container/StatusWindow/LabelLv").gameObject.GetComponent<UILabel>().text = "Lv" + data.Lv.ToString();
        hostDetailObj.transform.FindChild("Container/StatusWindow/LabelPhysical").gameObject.GetComponent<UILabel>().text = data.Physical.ToString();
        hostDetailObj.transform.FindChild("Container/StatusWindow/LabelBrain").gameObject.GetComponent<UILabel>().text = data.Brain.ToString();
        hostDetailObj.transform.FindChild("Container/StatusWindow/LabelCharisma").gameObject.GetComponent<UILabel>().text = data.Charisma.ToString();
        hostDetailObj.transform.FindChild("Container/StatusWindow/LabelBirthday").gameObject.GetComponent<UILabel>().text = data.Birthday;
        hostDetailObj.transform.FindChild("Container/StatusWindow/LabelAge").gameObject.GetComponent<UILabel>().text = data.Age;
        hostDetailObj.transform.FindChild("Container/StatusWindow/LabelIntro").gameObject.GetComponent<UILabel>().text = data.Introduction;

        // At max level the cost reads "Lv.MAX.", the MyButton component is disabled, and the
        // sprite is dimmed to half gray.
        if (data.Lv >= AppDataManager.IS.HostMaxLv)
        {
            hostDetailObj.transform.FindChild("Container/StatusWindow/LabelCost").gameObject.GetComponent<UILabel>().text = "Lv.MAX.";
            hostDetailObj.transform.FindChild("Container/BtnExec").gameObject.GetComponent<MyButton>().enabled = false;
            hostDetailObj.transform.FindChild("Container/BtnExec").gameObject.GetComponent<UISprite>().color = new Color(0.5f, 0.5f, 0.5f, 1);
        }
        else
        {
            hostDetailObj.transform.FindChild("Container/StatusWindow/LabelCost").gameObject.GetComponent<UILabel>().text = getHostCost(data).ToString().JpDigit(true) + "円";
        }

        hostDetailObj.transform.FindChild("Container/StatusWindow/LabelFormerJob").gameObject.GetComponent<UILabel>().text = data.FormerJob;
    }

    // ホストの料金を計算する
    private int getHostCost(HostData host)
    {
        if (host.IsEmployment)
        {
            float cost = 0;
            for (int i = 1; i <= host.Lv; i++)
            {
                // While cost is still 0, each pass reassigns the base cost. A zero base cost
                // therefore gives a result of 0 at any level.
                if (cost == 0)
                {
                    cost = host.LvUpBaseCost;
                }
                else
                {
                    cost = (int)(cost * host.LvUpCostRate);
                }
            }
            // Rounds the result down to a whole thousand.
            return (int)(cost / 1000) * 1000;
        }
        else
        {
            return host.ReleaseCost;
        }
    }

    // HostのRareを取得する
    private string getHostRareStar(int rare)
    {
        switch (rare)
        {
            case 2:
                return "★★";
            case 3:
                return "★★★";
            case 4:
                return "★★★★";
            case 5:
                return "★★★★★";
            default:
                return "★";
        }
    }

    // ホストの雇用処理を実行する
    public void EmproymentExec(int hostID)
    {
        HostData data = AppDataManager.IS.ListHost.FirstOrDefault(host => host.ID == hostID);
        // The price is taken before the level changes, so the player pays for the step being
        // bought.
        int costMoney = getHostCost(data);

        if (!data.IsRelease)
        {
            displayLockWindow("这个牛郎还没有开启。");
            return;
        }

        if (data.Lv >= AppDataManager.IS.HostMaxLv)
        {
            displayLockWindow("这个牛郎已经是最高等级。");
            return;
        }

        // 所有金チェック
        if ((ulong)costMoney > AppDataManager.IS.User.HaveMoney)
        {
            displayLockWindow("所持金不足。");
            return;
        }

        // チュートリアル
        bool useTutorial = false;

        // 雇用状態に合わせて処理を変える
        if (data.IsEmployment)
        {
            data.Lv += 1;
        }
        else
        {
            useTutorial = true;

            data.Lv = 1;
            data.IsEmployment = true;
            scrollEmproyment.transform.FindChild("Table/HostIcon" + data.ID.ZeroFill(2) + "/Open/MarkAlready").gameObject.SetActive(true);
            scrollEmproyment.transform.FindChild("Table/HostIcon" + data.ID.ZeroFill(2) + "/Open/CostTitle").gameObject.GetComponent<UISprite>().spriteName = "Iconoffer_levelup";
        }

        AppDataManager.IS.SetHostParamater(data); // Lv更新に合わせて全ホストのパラメーターを更新する        
        AppDataManager.IS.SaveHost(data, true); // データ更新
        // Money is deducted only after the checks above have confirmed the player can afford the
        // cost.
        AppDataManager.IS.User.HaveMoney -= (ulong)costMoney; // コストを引く

        // ユーザー情報を更新
        AppManager.IS.UpdateCommonHeaderLabel("HaveMoney");
        AppDataManager.IS.SaveUser("HaveMoney");

        // Refreshes the detail panel and the grid icon's level label from the updated data.
        setHostDetailContent(data.ID); // 表示を更新する
        scrollEmproyment.transform.FindChild("Table/HostIcon" + data.ID.ZeroFill(2) + "/Open/LabelLv").gameObject.GetComponent<UILabel>().text = data.Lv.ToString();

        // コストの単位を決める
        string costUnit = null;
        // Same unit conversion as in displayEmproyment, now for the next level's cost.
        float cost = ((float)getHostCost(data) / 10000f);

        if (cost >= 10000)
        {
            cost = cost / 10000;
            costUnit = "亿円";
        }
        else
        {
            costUnit = "万円";
        }

        scrollEmproyment.transform.FindChild("Table/HostIcon" + data.ID.ZeroFill(2) + "/Open/LabelCost").gameObject.GetComponent<UILabel>().text = cost.ToString() + costUnit;
        MyAudioManager.IS.Play("SE_levelup");

        // A new hire shows the hire effect panel. A level-up replays the in-panel effect,
        // resetting its tweens first so they run again from the start each time.
        if (useTutorial)
        {
            openEmproymentEffect(data.ID);
        }
        else
        {
            hostDetailObj.transform.FindChild("Container/LvUpEffect").gameObject.SetActive(true);
            hostDetailObj.transform.FindChild("Container/LvUpEffect").gameObject.GetComponent<TweenAlpha>().ResetToBeginning();
            hostDetailObj.transform.FindChild("Container/LvUpEffect").gameObject.GetComponent<TweenPosition>().ResetToBeginning();
            hostDetailObj.transform.FindChild("Container/LvUpEffect").gameObject.GetComponent<TweenAlpha>().PlayForward();
            hostDetailObj.transform.FindChild("Container/LvUpEffect").gameObject.GetComponent<TweenPosition>().PlayForward();
        }

        // Reaching max level with this purchase dims and disables the exec button, hides the cost
        // title, and labels both costs "Lv.MAX.".
        if (data.Lv >= AppDataManager.IS.HostMaxLv)
        {
            scrollEmproyment.transform.FindChild("Table/HostIcon" + data.ID.ZeroFill(2) + "/Open/LabelCost").gameObject.GetComponent<UILabel>().text = "Lv.MAX.";
            hostDetailObj.transform.FindChild("Container/BtnExec").gameObject.GetComponent<UISprite>().color = new Color(0.5f, 0.5f, 0.5f, 1);
            hostDetailObj.transform.FindChild("Container/BtnExec").gameObject.GetComponent<BoxCollider>().enabled = false;
            hostDetailObj.transform.FindChild("Container/CostTitleImg").gameObject.SetActive(false);
            hostDetailObj.transform.FindChild("Container/StatusWindow/LabelCost").gameObject.GetComponent<UILabel>().text = "Lv.MAX.";
        }

        MyButtonManager.IS.SetUseState(true, MyButtonType.UI);
    }

    // 雇われ店長エフェクト表示
    private void openEmproymentEffect(int hostID)
    {
        HostData data = AppDataManager.IS.GetHostData(hostID);
        // The hire message names the host twice.
        effectEmproyment.transform.FindChild("LabelMsg").gameObject.GetComponent<UILabel>().text = data.HostName + "挖角了！\n" + data.HostName + "可以派去店里了！";
        effectEmproyment.SetActive(true);
    }

    // 雇われ店長：引き抜きエフェクトを閉じる
    public void CloseHostEmproymentEffect()
    {
        MyAudioManager.IS.Play("SE_button");
        effectEmproyment.SetActive(false);
        MyButtonManager.IS.SetUseState(true, MyButtonType.All);

        // During the tutorial, closing the first hire effect opens the HostScoutEnd arrow step.
        if (!ChkTutorialState("HostScoutEnd"))
        {
            // ホスト引き抜き説明
            OpenTutoriai("HostScoutEnd");
        }
    }

    // ホスト詳細画面を閉じる
    public void CloseHostDetail()
    {
        // During the tutorial, the detail panel cannot close until the HostScoutEnd step has run.
        // The first close after that opens HostScoutClose.
        if (!ChkTutorialState("HostScoutEnd"))
        {
            MyButtonManager.IS.SetUseState(true, MyButtonType.UI);
            return;
        }

        if (!ChkTutorialState("HostScoutClose"))
        {
            // ホストスカウト完了用チュートリアル  
            OpenTutoriai("HostScoutClose");
        }

        // Destroys the panel and its atlas copy, clears both fields so a new detail can open, and
        // frees the assets that are no longer used.
        Destroy(hostDetailObj);
        hostDetailObj = null;

        Destroy(replaceHostDetail);
        replaceHostDetail = null;
        Resources.UnloadUnusedAssets();

        MyAudioManager.IS.Play("SE_cancel");
        MyButtonManager.IS.SetUseState(true, MyButtonType.UI);
    }
    #endregion

    #region 購入/商店
    // 購入/商品画面展開
    private void displayPurchase()
    {
        // Icons for all three product lists are built once. Every open then starts on the Drink
        // tab through the string overload, which also plays the button sound.
        if (!isFirstGenPurchase)
        {
            genPurchaseIcon();
        }

        contentPurchase.SetActive(true);
        contentPurchaseList.SetActive(true);

        // 初期表示はドリンクリスト
        PurchaseTab("Drink");
    }

    // 商品一覧用Iconを生成するメソッド
    private void genPurchaseIcon()
    {
        // The flag is set before building, so the icons are generated only once per scene.
        isFirstGenPurchase = true;

        // 商品の数だけ展開処理を回す
        foreach (ProductData product in AppDataManager.IS.ListDrink)
        {
            genPurchaseIconExec(product);
        }
        foreach (ProductData product in AppDataManager.IS.ListFood)
        {
            genPurchaseIconExec(product);
        }
        foreach (ProductData product in AppDataManager.IS.ListDessert)
        {
            genPurchaseIconExec(product);
        }
    }

    // 商品一覧用Iconの詳細情報を入力する
    private void genPurchaseIconExec(ProductData product)
    {
        // 座標
        float _x = 0f;
        float _y = 0f;
        // IDs 1 to 9 map onto a 3×3 grid. Columns sit at x = -180, 0 and 180, and rows at y = 30,
        // -145 and -320. For example, ID 5 lands at (0, -145). IDs outside 1 to 9 stay at (0, 0).
        switch (product.ID)
        {
            case 1:
            case 4:
            case 7:
                _x = -180f;
                break;
            case 2:
            case 5:
            case 8:
                _x = 0;
                break;
            case 3:
            case 6:
            case 9:
                _x = 180f;
                break;
        }
        switch (product.ID)
        {
            case 1:
            case 2:
            case 3:
                _y = 30f;
                break;
            case 4:
            case 5:
            case 6:
                _y = -145f;
                break;
            case 7:
            case 8:
            case 9:
                _y = -320f;
                break;
        }
        Vector2 pos = new Vector2(_x, _y);

        GameObject productIconObj = null;

        // 親オブジェクトを判別して生成する
        switch (product.Type)
        {
            case ProductType.Drink:
                productIconObj = MyObjectNGUI.InstantiateNGUI(ref purchaseDrinkParrent, "Prefabs/ContentPurchase/ProductIconBase", Vector3.one, pos);
                break;
            case ProductType.Food:
                productIconObj = MyObjectNGUI.InstantiateNGUI(ref purchaseFoodParrent, "Prefabs/ContentPurchase/ProductIconBase", Vector3.one, pos);
                break;
            case ProductType.Dessert:
                productIconObj = MyObjectNGUI.InstantiateNGUI(ref purchaseDessertParrent, "Prefabs/ContentPurchase/ProductIconBase", Vector3.one, pos);
                break;
        }

        // オブジェクト名称を付ける
        productIconObj.name = "Product" + product.Type.ToString() + product.ID.ZeroFill(2);

        productIconObj.transform.FindChild("ImgProduct").gameObject.GetComponent<UISprite>().spriteName = "Iconshop_" + product.Type.ToString().ToLower() + "_" + product.ID.ZeroFill(2);
        productIconObj.transform.FindChild("LabelPrice").gameObject.GetComponent<UILabel>().text = product.BuyPrice.ToString().JpDigit(true) + "円";
        productIconObj.transform.FindChild("LabelStockNum").gameObject.GetComponent<UILabel>().text = product.StockNum.ToString();

        // Locked products get a lock overlay but stay bound. DisplayPurchaseDetail shows their
        // unlock condition.
        if (!product.IsRelease)
        {
            productIconObj.transform.FindChild("ImgLock").gameObject.SetActive(true);
        }

        productIconObj.GetComponent<MyButton>().SetMethod(MyButtonTargetType.SceneManager, null, "DisplayPurchaseDetail", MyButtonArgumentType.Int, null, product.ID);
    }

    // 個別商品画面のストック数量を更新するメソッド
    private void setProductIconStockNum(int productID)
    {
        ProductData product = null;
        GameObject iconObj = null;
        // Chooses the list and parent by the open tab, so productID must belong to the tab that is
        // currently displayed.
        switch (displayPurchaseTab)
        {
            case PurchaseType.Drink:
                product = AppDataManager.IS.ListDrink.FirstOrDefault(data => data.ID == productID);
                iconObj = purchaseDrinkParrent.transform.FindChild("Product" + product.Type.ToString() + product.ID.ZeroFill(2)).gameObject;
                break;
            case PurchaseType.Food:
                product = AppDataManager.IS.ListFood.FirstOrDefault(data => data.ID == productID);
                iconObj = purchaseFoodParrent.transform.FindChild("Product" + product.Type.ToString() + product.ID.ZeroFill(2)).gameObject;
                break;
            case PurchaseType.Dessert:
                product = AppDataManager.IS.ListDessert.FirstOrDefault(data => data.ID == productID);
                iconObj = purchaseDessertParrent.transform.FindChild("Product" + product.Type.ToString() + product.ID.ZeroFill(2)).gameObject;
                break;
        }

        if (iconObj != null)
        {
            iconObj.transform.FindChild("LabelStockNum").gameObject.GetComponent<UILabel>().text = product.StockNum.ToString();
        }
    }

    // ドリンク/フード/デザートを表示するメソッド：文字列指定
    public void PurchaseTab(string purchaseType)
    {
        // The string form converts the key with FromKeyToEnum and adds the button sound. The enum
        // form does the actual switching.
        PurchaseTab(MyMethod.FromKeyToEnum<PurchaseType>(purchaseType));

        // 効果音
        MyAudioManager.IS.Play("SE_button");
    }

    // ドリンク/フード/デザートを表示するメソッド
    public void PurchaseTab(PurchaseType purchaseType)
    {
        // Stored here because the detail, purchase and stock-label methods pick their product list
        // from this value.
        displayPurchaseTab = purchaseType;
        switch (displayPurchaseTab)
        {
            case PurchaseType.Drink:
                purchaseDrinkParrent.SetActive(true);
                purchaseFoodParrent.SetActive(false);
                purchaseDessertParrent.SetActive(false);
                break;
            case PurchaseType.Food:
                purchaseDrinkParrent.SetActive(false);
                purchaseFoodParrent.SetActive(true);
                purchaseDessertParrent.SetActive(false);
                break;
            case PurchaseType.Dessert:
                purchaseDrinkParrent.SetActive(false);
                purchaseFoodParrent.SetActive(false);
                purchaseDessertParrent.SetActive(true);
                break;
        }

        MyButtonManager.IS.SetUseState(true, MyButtonType.UI);
    }

    // 商品購入の詳細を表示するメソッド
    public void DisplayPurchaseDetail(int productID)
    {
        // Only one detail panel can exist at a time.
        if (productDetailObj)
        {
            MyButtonManager.IS.SetUseState(true, MyButtonType.UI);
            return;
        }

        productBuyNum = 0;
        productBuyMaxNum = 0;

        ProductData releaseProduct = null;
        productDetail = null;
        string unitName = null;

        // Looks the product up in the open tab's list. releaseProduct is the product in that same
        // list whose sales unlock this one. unitName is the counter word used in the lock text.
        switch (displayPurchaseTab)
        {
            case PurchaseType.Drink:
                productDetail = AppDataManager.IS.ListDrink.FirstOrDefault(data => data.ID == productID);
                releaseProduct = AppDataManager.IS.ListDrink.FirstOrDefault(data => data.ID == productDetail.ReleaseRelationProductID);
                unitName = "杯";
                break;
            case PurchaseType.Food:
                productDetail = AppDataManager.IS.ListFood.FirstOrDefault(data => data.ID == productID);
                releaseProduct = AppDataManager.IS.ListFood.FirstOrDefault(data => data.ID == productDetail.ReleaseRelationProductID);
                unitName = "盘";
                break;
            case PurchaseType.Dessert:
                productDetail = AppDataManager.IS.ListDessert.FirstOrDefault(data => data.ID == productID);
                releaseProduct = AppDataManager.IS.ListDessert.FirstOrDefault(data => data.ID == productDetail.ReleaseRelationProductID);
                unitName = "盘";
                break;
        }
        // A locked product opens the lock window, built from releaseProduct's name, the required
        // sales count and the unit. No detail panel is created.
        if (!productDetail.IsRelease)
        {
            string message = string.Empty;
            message += releaseProduct.Name + "が"
                     + productDetail.ReleaseRelationProductSalesCount
                     + unitName + "卖出后便可开启。";

            displayLockWindow(message);
            MyAudioManager.IS.Play("SE_button");
            return;
        }

        // The cap must be known before setProductBuyNum and ProductBuyBtnCheck run, because they
        // compare against it.
        calcProductBuyMaxNum();

        // The per-product atlas path joins the tab name and the product ID. ClosePurchaseDetail
        // destroys the copy.
        productDetailObj = MyObjectNGUI.InstantiateNGUI(ref contentPurchase, "Prefabs/ProductDetail/ProductDetail");
        replaceProductDetail = Instantiate(Resources.Load("Prefabs/ProductDetail/_Atlas_ProductDetail" + displayPurchaseTab.ToString() + productDetail.ID.ToString())) as GameObject;
        productDetailObj.transform.FindChild("ImgProduct").gameObject.GetComponent<UIAtlas>().replacement = replaceProductDetail.GetComponent<UIAtlas>();
        productDetailObj.transform.FindChild("ImgProduct").gameObject.GetComponent<UISprite>().spriteName = "shop_" + displayPurchaseTab.ToString().ToLower() + "_" + productDetail.ID.ZeroFill(2);
        // The buy button carries the product ID, which PurchaseExec receives.
        productDetailObj.transform.FindChild("BtnBuy").gameObject.GetComponent<MyButton>().SetIntArgument(productDetail.ID);

        // These run with productBuyNum at 0, so the panel starts with "00", a total of 0, the
        // minus buttons off and the buy button dimmed.
        setProductBuyNum();

        // 商品説明文を設定する
        setProductDetailContent();

        // ボタンのチェック
        ProductBuyBtnCheck();

        productDetailObj.SetActive(true);
        MyAudioManager.IS.Play("SE_button");
        MyButtonManager.IS.SetUseState(true, MyButtonType.UI);
    }

    // ユーザーが今の所持金で買える限界数を算出する
    private void calcProductBuyMaxNum()
    {
        // 所持金で買える限界数を計算する
        ulong buyableNum = AppDataManager.IS.User.HaveMoney / (ulong)productDetail.BuyPrice;
        // ストック数量を足して上限を超えていれば差分を取る
        if (buyableNum > (ulong)(AppDataManager.IS.ProductStockMaxNum - productDetail.StockNum))
        {
            productBuyMaxNum = AppDataManager.IS.ProductStockMaxNum - productDetail.StockNum;
        }
        else
        {
            productBuyMaxNum = (int)buyableNum;
        }
    }

    // 商品購入の数を足して遠メソッド
    public void ProductBuyNum(int addNum)
    {
        // 何も変化しない時はreturn;
        if ((productBuyNum == productBuyMaxNum && 0 < addNum)
            || (productBuyNum == 0 && 0 > addNum))
        {
            MyButtonManager.IS.SetUseState(true, MyButtonType.UI);
            return;
        }

        productBuyNum += addNum; // 購入数に加算

        if (productBuyNum < 0)
        {
            // 0以下はない
            productBuyNum = 0;
        }
        else if (productBuyNum > productBuyMaxNum)
        {
            // 最大値括約
            productBuyNum = productBuyMaxNum;
        }

        // 表示更新
        setProductBuyNum();

        // 商品説明を表示する
        setProductDetailContent();

        // ボタンチェック
        ProductBuyBtnCheck();

        // 効果音
        MyAudioManager.IS.Play("SE_number");
        MyButtonManager.IS.SetUseState(true, MyButtonType.UI);
    }

    // 商品購入画面のボタンをチェックするメソッド
    private void ProductBuyBtnCheck()
    {
        // +>-
        if (productBuyNum == productBuyMaxNum)
        {
            productDetailObj.transform.FindChild("BtnMax").gameObject.GetComponent<BoxCollider>().enabled = false;
            productDetailObj.transform.FindChild("BtnUpBig").gameObject.GetComponent<BoxCollider>().enabled = false;
            productDetailObj.transform.FindChild("BtnUpSmall").gameObject.GetComponent<BoxCollider>().enabled = false;
        }
        else
        {
            productDetailObj.transform.FindChild("BtnMax").gameObject.GetComponent<BoxCollider>().enabled = true;
            productDetailObj.transform.FindChild("BtnUpBig").gameObject.GetComponent<BoxCollider>().enabled = true;
            productDetailObj.transform.FindChild("BtnUpSmall").gameObject.GetComponent<BoxCollider>().enabled = true;
        }

        // +<-
        if (productBuyNum == 0)
        {
            productDetailObj.transform.FindChild("BtnDownBig").gameObject.GetComponent<BoxCollider>().enabled = false;
            productDetailObj.transform.FindChild("BtnDownSmall").gameObject.GetComponent<BoxCollider>().enabled = false;
        }
        else
        {
            productDetailObj.transform.FindChild("BtnDownBig").gameObject.GetComponent<BoxCollider>().enabled = true;
            productDetailObj.transform.FindChild("BtnDownSmall").gameObject.GetComponent<BoxCollider>().enabled = true;
        }

        if (productBuyNum > 0)
        {
            productDetailObj.transform.FindChild("BtnBuy").gameObject.GetComponent<BoxCollider>().enabled = true;
            productDetailObj.transform.FindChild("BtnBuy").gameObject.GetComponent<UISprite>().color = new Color(1, 1, 1, 1);
            productDetailObj.transform.FindChild("BtnBuy").gameObject.GetComponent<MyButton>().SetColorFlg(true);
        }
        else
        {
            productDetailObj.transform.FindChild("BtnBuy").gameObject.GetComponent<BoxCollider>().enabled = false;
            productDetailObj.transform.FindChild("BtnBuy").gameObject.GetComponent<UISprite>().color = new Color(0.5f, 0.5f, 0.5f, 1);
            productDetailObj.transform.FindChild("BtnBuy").gameObject.GetComponent<MyButton>().SetColorFlg(false);
        }
    }

    // 商品説明を表示するメソッド
    private void setProductDetailContent()
    {
        productDetailObj.transform.FindChild("LabelName").gameObject.GetComponent<UILabel>().text = productDetail.Name;
        productDetailObj.transform.FindChild("LabelDesc").gameObject.GetComponent<UILabel>().text = productDetail.Description;
        productDetailObj.transform.FindChild("LabelUnitPrice").gameObject.GetComponent<UILabel>().text = productDetail.BuyPrice.ToString();
        productDetailObj.transform.FindChild("LabelStockNum").gameObject.GetComponent<UILabel>().text = productDetail.StockNum.ToString();
        // The total is count times unit price, computed as an int.
        productDetailObj.transform.FindChild("LabelTotalPrice").gameObject.GetComponent<UILabel>().text = (productBuyNum * productDetail.BuyPrice).ToString();
    }

    // 商品購入数をセットするメソッド
    private void setProductBuyNum()
    {
        // The count is zero-filled to two digits and split. Element 0 feeds the big digit label
        // and element 1 feeds the small one, so 7 shows as "0" and "7".
        string[] number = productBuyNum.ZeroFill(2).SubstringAtCountRetString(1);
        productDetailObj.transform.FindChild("LabelBigNum").gameObject.GetComponent<UILabel>().text = number[0];
        productDetailObj.transform.FindChild("LabelSmallNum").gameObject.GetComponent<UILabel>().text = number[1];
    }

    // 商品購入の詳細を閉じるメソッド
    public void ClosePurchaseDetail()
    {
        // Clears the quantity, cap and product, destroys the panel and its atlas, and frees unused
        // assets, so a new detail can open.
        productBuyNum = 0;
        productBuyMaxNum = 0;

        productDetail = null;

        Destroy(productDetailObj);
        productDetailObj = null;

        Destroy(replaceProductDetail);
        replaceProductDetail = null;
        Resources.UnloadUnusedAssets();

        MyAudioManager.IS.Play("SE_cancel");
        MyButtonManager.IS.SetUseState(true, MyButtonType.UI);
    }

    // 商品購入処理
    public void PurchaseExec(int productID)
    {
        ProductData product = null;

        // Looks the product up in the open tab's list, as DisplayPurchaseDetail did.
        switch (displayPurchaseTab)
        {
            case PurchaseType.Drink:
                product = AppDataManager.IS.ListDrink.FirstOrDefault(data => data.ID == productID);
                break;
            case PurchaseType.Food:
                product = AppDataManager.IS.ListFood.FirstOrDefault(data => data.ID == productID);
                break;
            case PurchaseType.Dessert:
                product = AppDataManager.IS.ListDessert.FirstOrDefault(data => data.ID == productID);
                break;
        }

        // 購入する商品の数を加算
        product.StockNum += productBuyNum;

        // 支払分所持金から引く
        AppDataManager.IS.User.HaveMoney -= (ulong)(productBuyNum * product.BuyPrice);
        AppDataManager.IS.SaveUser("HaveMoney");

        // データベースセーブ
        AppDataManager.IS.SaveProduct(product, true);

        // 表示をリセットする
        productBuyNum = 0;
        calcProductBuyMaxNum();
        ProductBuyBtnCheck();
        setProductBuyNum();
        setProductDetailContent();

        // 各種ステータスを更新する
        AppManager.IS.UpdateCommonHeaderLabel("HaveMoney");
        // Updates the stock label on the grid icon as well as in the detail panel.
        setProductIconStockNum(product.ID); // 個別商品画面のストック数量を更新する

        // 効果音
        MyAudioManager.IS.Play("SE_regi");

        // 購入ボタンを使用不可能にする
        productDetailObj.transform.FindChild("BtnBuy").gameObject.GetComponent<BoxCollider>().enabled = false;
        productDetailObj.transform.FindChild("BtnBuy").gameObject.GetComponent<UISprite>().color = new Color(0.5f, 0.5f, 0.5f, 1);
        productDetailObj.transform.FindChild("BtnBuy").gameObject.GetComponent<MyButton>().SetColorFlg(false);

        MyButtonManager.IS.SetUseState(true, MyButtonType.UI);
    }
    #endregion

    #region 改装/昇段
    // 改装/昇段画面展開
    private void displayGradeup()
    {
        // Loads the cost and required repayment for the current grade, then draws the current and
        // next shop frames.
        getGradeupJudgeData();

        contentGradeup.transform.FindChild("ImgBefore").gameObject.GetComponent<UISprite>().spriteName = "gradeup_flame" + AppDataManager.IS.User.ShopGrade.ToString();
        contentGradeup.transform.FindChild("ImgAfter").gameObject.GetComponent<UISprite>().spriteName = "gradeup_flame" + (AppDataManager.IS.User.ShopGrade + 1).ToString();

        contentGradeup.transform.FindChild("LabelCost").gameObject.GetComponent<UILabel>().text = gradeupNeedCost.ToString().JpDigit(true);
        contentGradeup.transform.FindChild("LabelSerifu").gameObject.GetComponent<UILabel>().text = gradeupSerifu;

        contentGradeup.transform.FindChild("Arrow").gameObject.SetActive(true);

        // The upgrade button is enabled only when money covers the cost, repayment so far meets
        // the requirement, and the grade is below ShopGradeMaxNum.
        if (gradeupNeedCost <= AppDataManager.IS.User.HaveMoney
            && gradeupNeedRepayment <= AppDataManager.IS.User.RepaymentDebt
            && AppDataManager.IS.User.ShopGrade < AppDataManager.IS.ShopGradeMaxNum)
        {

            // ロック表示OFF
            contentGradeup.transform.FindChild("ImgAfter/Lock").gameObject.SetActive(false);
            contentGradeup.transform.FindChild("LabelLock").gameObject.SetActive(false);

            // ボタン制御
            contentGradeup.transform.FindChild("BtnExec").gameObject.GetComponent<BoxCollider>().enabled = true;
            contentGradeup.transform.FindChild("BtnExec").gameObject.GetComponent<UISprite>().spriteName = "button_gradeup_ON";
        }
        else
        {
            // コストが足りない時ロックイメージON
            contentGradeup.transform.FindChild("ImgAfter/Lock").gameObject.SetActive(true);

            // Lv.最大時はビフォアのみ表示
            if (AppDataManager.IS.User.ShopGrade >= AppDataManager.IS.ShopGradeMaxNum)
            {
                contentGradeup.transform.FindChild("ImgAfter").gameObject.SetActive(false);
                contentGradeup.transform.FindChild("LabelLock").gameObject.SetActive(false);
                contentGradeup.transform.FindChild("Arrow").gameObject.SetActive(false);
            }

            // 返済額が足りない時
            else if (gradeupNeedRepayment > AppDataManager.IS.User.RepaymentDebt)
            {
                contentGradeup.transform.FindChild("LabelLock").gameObject.GetComponent<UILabel>().text = "还债金额达到" + gradeupNeedRepayment.ToString().JpDigit(true) + "円以上便可开启。";
                contentGradeup.transform.FindChild("LabelLock").gameObject.SetActive(true);
            }

            // その他
            else
            {
                // When only money is short, the lock image and lock text are both hidden. The gray
                // OFF button is then the only sign the upgrade is unavailable.
                contentGradeup.transform.FindChild("ImgAfter/Lock").gameObject.SetActive(false);
                contentGradeup.transform.FindChild("LabelLock").gameObject.SetActive(false);
            }

            // ボタン制御
            contentGradeup.transform.FindChild("BtnExec").gameObject.GetComponent<BoxCollider>().enabled = false;
            contentGradeup.transform.FindChild("BtnExec").gameObject.GetComponent<UISprite>().spriteName = "button_gradeup_OFF";
        }

        contentGradeup.SetActive(true);
    }

    // 昇級判定用データを初期化するメソッド
    private void initGradeupJudgeData()
    {
        gradeupNeedCost = 0 ;
        gradeupNeedRepayment = 0;
        gradeupSerifu = null;
    }

    // 昇級判定用データを取得するメソッド
    private void getGradeupJudgeData()
    {
        // Grade 1 needs 2,000,000 yen in hand and 5,000,000 repaid. Grade 2 needs 10,000,000 and
        // 30,000,000. Grade 3 needs 50,000,000 and 100,000,000. Any other grade gets zeros and a
        // closing line.
        switch (AppDataManager.IS.User.ShopGrade)
        {
            case 1:
                gradeupNeedCost = 2000000;
                gradeupNeedRepayment = 5000000;
                gradeupSerifu = "想在那间小破屋里营业到什么时候？ ";
                break;
            case 2:
                gradeupNeedCost = 10000000;
                gradeupNeedRepayment = 30000000;
                gradeupSerifu = "还想要更多客人吧？ 那就得改装了。 ";
                break;
            case 3:
                gradeupNeedCost = 50000000;
                gradeupNeedRepayment = 100000000;
                gradeupSerifu = "我会提出最棒的改装。 来吧……";
                break;
            default:
                gradeupNeedCost = 0;
                gradeupNeedRepayment = 0;
                gradeupSerifu = "你已经是出色的暗世界的老板了。 ";
                break;
        }
    }

    // 昇級処理
    public void GradeupExec()
    {
        // All input stays off from here until ieGradeupEffect2 finishes, or until the check below
        // fails.
        MyButtonManager.IS.SetUseState(false, MyButtonType.All);

        // ぶっとんだ話だと、昇段条件を満たしてないのにボタン押せるっぽいので、返済金を再び確認する
        if (gradeupNeedCost > AppDataManager.IS.User.HaveMoney || AppDataManager.IS.User.ShopGrade >= AppDataManager.IS.ShopGradeMaxNum)
        {
            MyButtonManager.IS.SetUseState(true, MyButtonType.All);
            MyAudioManager.IS.Play("SE_cancel");
            return;
        }

        // ボタン効果音
        MyAudioManager.IS.Play("SE_button");

        StartCoroutine(ieGradeupEffect1());
    }

    /// <summary>
    /// Creates the effect object, waits 0.2 s, then plays the sound and shows the white layer and
    /// the reform text.
    /// </summary>
    private IEnumerator ieGradeupEffect1()
    {
        // 昇段エフェクト：第１段階展開
        contentGradeupMC = MyObjectNGUI.InstantiateNGUI("MCContainer1", "Prefabs/Top/ContentGradeupMC");

        yield return new WaitForSeconds(0.2f);

        // 効果音
        MyAudioManager.IS.Play("SE_gradeup");

        contentGradeupMC.transform.FindChild("White").gameObject.SetActive(true);
        contentGradeupMC.transform.FindChild("ReformText").gameObject.SetActive(true);
    }

    // 昇段エフェクト：第２段階展開
    public void GradeupEffect2()
    {
        StartCoroutine(ieGradeupEffect2());
    }

    /// <summary>
    /// The cost is charged before ShopGrade++ and before displayGradeup refreshes gradeupNeedCost.
    /// Reversing this order would charge the next grade's price instead.
    /// </summary>
    private IEnumerator ieGradeupEffect2()
    {
        // 昇級処理
        // 所持金から昇級費を引く
        AppDataManager.IS.User.HaveMoney -= gradeupNeedCost;
        AppManager.IS.UpdateCommonHeaderLabel("HaveMoney");

        // 昇級する
        AppDataManager.IS.User.ShopGrade++;
        // Saves the whole user record after the upgrade. SetHostData is called right after the
        // grade change.
        AppDataManager.IS.SaveUser(true);
        AppDataManager.IS.SetHostData();

        // 改装状態に応じた背景にする：メモリリソースの解放
        Destroy(titleStgBgObj);
        Resources.UnloadUnusedAssets();

        // 改装状態に応じた背景にする
        titleStgBgObj = MyObjectNGUI.InstantiateNGUI("LCContainer1", "Prefabs/Top/StgBg" + AppDataManager.IS.User.ShopGrade.ToString(), Vector3.one, new Vector3(-80f, 446f, 0f));

        // Redraws the panel for the new grade, so the next upgrade's costs and locks show straight
        // away.
        displayGradeup();

        // 昇段エフェクト：第２段階展開
        contentGradeupMC.transform.FindChild("White").gameObject.GetComponent<TweenAlpha>().PlayReverse();

        contentGradeupMC.transform.FindChild("Shine").gameObject.SetActive(true);

        yield return new WaitForSeconds(0.5f);

        contentGradeupMC.transform.FindChild("ReformCompText").gameObject.SetActive(true);

        yield return new WaitForSeconds(0.5f);

        contentGradeupMC.transform.FindChild("Ripple").gameObject.SetActive(true);

        yield return new WaitForSeconds(1f);

        contentGradeupMC.GetComponent<TweenAlpha>().enabled = true;

        yield return new WaitForSeconds(1f);

        contentGradeupMCInit();

        // This is where input turns back on after GradeupExec turned it off.
        MyButtonManager.IS.SetUseState(true, MyButtonType.All);
    }

    // 昇段の初期化
    private void contentGradeupMCInit()
    {
        // Destroys the effect and clears the reference, so the next upgrade creates a fresh one.
        Destroy(contentGradeupMC);
        contentGradeupMC = null;
        Resources.UnloadUnusedAssets();
    }
    #endregion

    #region ゲームスタート
    // ゲームスタート
    public void GameStart()
    {
        // チュートリアル
        if (!ChkTutorialState("ShopOpen"))
        {
            MyButtonManager.IS.SetUseState(true, MyButtonType.All);
            return;
        }

        // Saving TutorialTop ends the tutorial. From now on ChkTutorialState returns true for
        // every step.
        AppDataManager.IS.User.TutorialTop = true;
        AppDataManager.IS.SaveUser("TutorialTop");

        // Attentionスケーリングアニメーションを止める
        btnStartObj.GetComponent<TweenScale>().enabled = false;
        btnStartObj.GetComponent<BoxCollider>().enabled = false;
        btnStartObj.transform.SetLocalScale(1f, 1f, 1f);

        // BGM：停止
        MyAudioManager.IS.Stop(MyAudioType.Bgm);

        // ボタン効果音
        MyAudioManager.IS.Play("SE_open");

        StartCoroutine(ieGameStart());
    }

    // ゲームスタート：スタジオランプ下がる演出
    private IEnumerator ieGameStart()
    {
        // Waits 3 s for the opening animation, fades out over 1 s, drops the CSV reference, and
        // loads the Play scene.
        yield return new WaitForSeconds(3f);

        // フェードアウト
        MyEffect.FadeOutNGUI(1f, 0f);

        // Destroy処理系
        yield return new WaitForSeconds(1f);

        if (csvFile)
        {
            csvFile = null;
        }
        AppManager.IS.LoadScene("Play");
    }
    #endregion

    #region 広告系
    // 広告表示確認
    public void OpenHostInjuryAdConfirm(int hostID)
    {
        // 存在チェック
        HostData data = AppDataManager.IS.GetHostData(hostID);
        // If no host has this ID, the method only re-enables input.
        if (data == null)
        {
            MyButtonManager.IS.SetUseState(true, MyButtonType.All);
            return;
        }

        // Stores the host for the later HostInJuryRecoveryAd call, and fills both frames with its
        // thumbnail and return message.
        recoveryHostID = hostID;
        movieAdYandere.transform.FindChild("BeforeFrame/HostIcon").GetComponent<UISprite>().spriteName = "host_thumb_" + recoveryHostID.ZeroFill(2);
        movieAdYandere.transform.FindChild("AfterFrame/HostIcon").GetComponent<UISprite>().spriteName = "host_thumb_" + recoveryHostID.ZeroFill(2);
        movieAdYandere.transform.FindChild("AfterFrame/Label").GetComponent<UILabel>().text = data.HostName + "回归了！";

        movieAdYandere.SetActive(true);
        movieAdYandere.transform.FindChild("BeforeFrame").gameObject.SetActive(true);

        MyAudioManager.IS.Play("SE_button");
        MyButtonManager.IS.SetUseState(true, MyButtonType.All);
    }

    // 広告閉じる・閉じるボタン
    public void CloseHostInjuryAdConfirm()
    {
        // Clears the pending host and hides the panel and both frames. CloseHostInjuryAdExec does
        // the same, with the button sound instead of cancel.
        recoveryHostID = 0;

        movieAdYandere.SetActive(false);
        movieAdYandere.transform.FindChild("BeforeFrame").gameObject.SetActive(false);
        movieAdYandere.transform.FindChild("AfterFrame").gameObject.SetActive(false);

        MyAudioManager.IS.Play("SE_cancel");
        MyButtonManager.IS.SetUseState(true, MyButtonType.All);
    }

    // 広告表示確認後閉じるボタン
    public void CloseHostInjuryAdExec()
    {
        recoveryHostID = 0;

        movieAdYandere.SetActive(false);
        movieAdYandere.transform.FindChild("BeforeFrame").gameObject.SetActive(false);
        movieAdYandere.transform.FindChild("AfterFrame").gameObject.SetActive(false);

        MyAudioManager.IS.Play("SE_button");
        MyButtonManager.IS.SetUseState(true, MyButtonType.All);
    }

    public void ExecHostInjuryAd()
    {
        // 広告視聴
        AppManager.IS.AdMovie("Yandere");

        MyButtonManager.IS.SetUseState(true, MyButtonType.All);
    }

    // ホスト復帰
    public void HostInJuryRecoveryAd()
    {
        // 存在チェック
        HostData data = AppDataManager.IS.GetHostData(recoveryHostID);

        // If a host is found for the stored ID, its injury and injury time are cleared and saved.
        // Its grid icon is then updated through the TopScene on the object tagged "SceneManager".
        // The frames switch to AfterFrame in either case.
        if (data != null)
        {
            data.IsInjury = false;
            data.InjuryDateTime = null;
            AppDataManager.IS.SaveHost(data, true);
            GameObject.FindGameObjectWithTag("SceneManager").gameObject.GetComponent<TopScene>().HostInJuryViewUpdate(recoveryHostID);
        }

        movieAdYandere.transform.FindChild("AfterFrame").gameObject.SetActive(true);
        movieAdYandere.transform.FindChild("BeforeFrame").gameObject.SetActive(false);
        recoveryHostID = 0;

        MyButtonManager.IS.SetUseState(true, MyButtonType.All);
    }

    // ホスト復帰
    public void HostInJuryRecovery(int hostID)
    {
        // 存在チェック
        HostData data = AppDataManager.IS.GetHostData(hostID);

        if (data != null)
        {
            data.IsInjury = false;
            data.InjuryDateTime = null;
            AppDataManager.IS.SaveHost(data, true);
            GameObject.FindGameObjectWithTag("SceneManager").gameObject.GetComponent<TopScene>().HostInJuryViewUpdate(hostID);
        }

        MyButtonManager.IS.SetUseState(true, MyButtonType.All);
    }
    #endregion

    #endregion

    // メニュー/支配人開約
    private void reviewMove()
    {
        // Opens the configured URL with Application.OpenURL and re-enables input.
        Application.OpenURL(ReviewURL);

        MyButtonManager.IS.SetUseState(true);
    }

    // メニュー/支配人開約
    private void twitterMove()
    {
        // Calls SocialManager's default SNS post instead of opening TwitterURL.
        SocialManager.Instance.call_SNS_Default(); // SNS投稿コールデフォルト

        MyButtonManager.IS.SetUseState(true);
    }

    // メニュー/支配人開約
    private void lineMove()
    {
        Application.OpenURL(LINEURL);

        MyButtonManager.IS.SetUseState(true);
    }

    // メニュー/支配人クレジット
    private void developerPageMove()
    {
        Application.OpenURL(DeveloperURL);

        MyButtonManager.IS.SetUseState(true);
    }

    // メニュー/メール問い合わせ
    private void upMailer()
    {
        // Opens a mailto link with a preset subject, then re-enables input.
        Application.OpenURL("mailto:contact@mail.example?subject=お問い合わせ&body=");

        MyButtonManager.IS.SetUseState(true);
    }

    /// <summary>
    /// Switches the saved sound setting and the cached menu sprite. Off stops playback and calls
    /// DestroyAudio. On repeats Start's audio registrations and restarts the BGM, so the SE keys
    /// work again.
    /// </summary>
    private void soundOnOff()
    {
        if (AppDataManager.IS.User.IsSound)
        {
            AppDataManager.IS.User.IsSound = false;
            BGMUIS.spriteName = "sound_off";
            MyAudioManager.IS.Stop();
            MyAudioManager.IS.DestroyAudio();
        }
        else
        {
            AppDataManager.IS.User.IsSound = true;
            BGMUIS.spriteName = "sound_on";

            // BGM再生
            MyAudioManager.IS.SetData("BGM_top", MyAudioType.Bgm, true, true, AppManager.IS.BGMVolume);
            MyAudioManager.IS.Play("BGM_top");
            MyAudioManager.IS.SetData("SE_gradeup", MyAudioType.SE, false, true);
            MyAudioManager.IS.SetData("SE_button", MyAudioType.SE, false, true);
            MyAudioManager.IS.SetData("SE_cancel", MyAudioType.SE, false, true);
            MyAudioManager.IS.SetData("SE_coin", MyAudioType.SE, false, true);
            MyAudioManager.IS.SetData("SE_regi", MyAudioType.SE, false, true);
            MyAudioManager.IS.SetData("SE_open", MyAudioType.SE, false, true);
            MyAudioManager.IS.SetData("SE_number", MyAudioType.SE, false, true);
            MyAudioManager.IS.SetData("SE_levelup", MyAudioType.SE, false, true);
        }
        AppDataManager.IS.SaveUser("IsSound");
        MyButtonManager.IS.SetUseState(true, MyButtonType.All);
    }

    // ゲームヘルプを表示するメソッド
    private void readHelp()
    {

        // Builds one QABase row per CSV row under the help table and stacks the rows downward by
        // their measured label heights.
        GameObject parentObj = scrollHelp.transform.FindChild("Table").gameObject; // CSVで取得したプレハブ
        HelpQA = new GameObject[csvLoadTexts.GetLength(0)];

        UILabel labelQuestion;
        UILabel labelAnswer;
        float positionY;
        float heightQ = 0f;
        float heightA = 0f;

        for (int i = 0; i < csvLoadTexts.GetLength(0); i++)
        {
            HelpQA[i] = MyObjectNGUI.InstantiateNGUI(ref parentObj, "Prefabs/Top/QABase");
            labelQuestion = HelpQA[i].transform.FindChild("Question/LabelQuestion").gameObject.GetComponent<UILabel>();
            labelQuestion.text = csvLoadTexts[i, 0];

            labelAnswer = HelpQA[i].transform.FindChild("Answer/LabelAnswer").gameObject.GetComponent<UILabel>();
            // The answer text is passed through _TextReplacement with '@' before its height is
            // measured.
            labelAnswer.text = MyCSV._TextReplacement(csvLoadTexts[i, 1], '@');
            ResizeHeight(labelAnswer);

            // アンサーラベルの高さを取得して変数に入れる
            if (i == 0)
            {
                positionY = 0;
            }
            else
            {
                // Each row sits below the previous one by that row's question and answer heights
                // plus a 30-unit gap. For example, a first row at 0 with heights 40 and 120 puts
                // the second row at -(40 + 120) + 0 - 30 = -190.
                positionY = ((heightQ + heightA) * -1) + HelpQA[i - 1].transform.localPosition.y - 30f;
            }

            // The heights are read after this row is placed in the loop, so the next pass uses
            // them as the previous row's size.
            heightQ = labelQuestion.height;
            heightA = labelAnswer.height;

            HelpQA[i].transform.localPosition = new Vector3(2f, positionY, 0f);
        }
    }

    // ヘルプコンテンツを閉じる
    private void closeHelp()
    {
        // Destroys every row and clears its slot. It expects readHelp to have filled HelpQA during
        // the current Help open.
        for (int i = 0; i < HelpQA.Length; i++)
        {
            Destroy(HelpQA[i]);
            HelpQA[i] = null;
        }
    }

    // Labelの高さ幅を改行数から計算する
    private void ResizeHeight(UILabel label)
    {
        // Estimates line count from character count, because the label's height is set by hand.
        // maxNum is the label width divided by (fontSize + spacingX). A new line starts when a
        // line reaches maxNum characters or at each '\n'. For example, width 600, font 28 and
        // spacing 2 give 20 per line. A 45-character text then counts 3 lines, so height becomes
        // (28 + spacingY) × 3.
        int line = 1; // 行数
        int lineCharNum = 0; // １行あたりの文字数
        int maxNum = label.width / (label.fontSize + label.spacingX); // 一行辺りの最大文字数

        string text = label.text;
        for (int i = 0; i < text.Length; i++)
        {
            if (text[i] != '\n')
            {
                lineCharNum++;

                if (lineCharNum >= maxNum)
                {
                    lineCharNum = 0;
                    line++;
                }
            }
            else
            {
                lineCharNum = 0;
                line++;
            }
        }

        // 行数に合わせてラベルの高さを調整
        label.height = (label.fontSize + label.spacingY) * line;
    }

    /// <summary>
    /// Step flags for this scene visit only. TutorialTop, which is saved, overrides them all in
    /// ChkTutorialState.
    /// </summary>
    private TutorialTopState tutorialTop = new TutorialTopState();

    // チュートリアルを読込むメソッド
    public void OpenTutoriai(string tutorialType)
    {
        GameObject parentObj = null; // 親GameObject

        // Stored so CloseTutorial knows which step is closing.
        openTutorialType = tutorialType;

        switch (openTutorialType)
        {
            case "Start":   // イントロダクションチュートリアル
                tutorialLabel.text = "先去寻找牛郎吧。";
                tutorialTop.Start = true;
                break;
            case "HostScout":   // ホストスカウト用チュートリアル
                Destroy(tutorialArrow);
                tutorialArrow = null;
                tutorialLabel.text = "这里可以将寻找牛郎来到店里。 这就开始挖角吧。 ";
                tutorialTop.HostScout = true;
                break;
            case "HostScoutDetail": // ホストスカウト詳細用チュートリアル
                Destroy(tutorialArrow);
                tutorialArrow = null;
                // The detail, end and close steps set their flag and place an arrow, then return.
                // They show no window, play no sound and do not re-enable input.
                tutorialTop.HostScoutDetail = true;

                parentObj = hostDetailObj.transform.FindChild("Container").gameObject;
                tutorialArrow = MyObjectNGUI.InstantiateNGUI(ref parentObj, "Prefabs/Top/TutorialArrowHostDetail");
                parentObj = null;
                return;
            case "HostScoutEnd":    // ホストスカウト完了用チュートリアル
                Destroy(tutorialArrow);
                tutorialArrow = null;
                tutorialTop.HostScoutEnd = true;

                parentObj = hostDetailObj.transform.FindChild("Container").gameObject;
                tutorialArrow = MyObjectNGUI.InstantiateNGUI(ref parentObj, "Prefabs/Top/TutorialArrowHostScoutEnd");
                parentObj = null;
                return;
            case "HostScoutClose":  // ホストスカウト完了用チュートリアル  
                Destroy(tutorialArrow);
                tutorialArrow = null;
                tutorialTop.HostScoutClose = true;

                // The close-step arrow goes on the employment panel instead of the detail panel,
                // because the detail panel is about to be destroyed.
                tutorialArrow = MyObjectNGUI.InstantiateNGUI(ref contentEmproyment, "Prefabs/Top/TutorialArrowHostScoutClose");
                return;
            case "ShopOpen":    // ゲームストア開始用チュートリアル
                Destroy(tutorialArrow);
                tutorialArrow = null;
                tutorialLabel.text = "雇到牛郎了。 和新加入的牛郎一起， 开始牛郎俱乐部吧。 ";
                tutorialTop.ShopOpen = true;
                break;
            // The Yandere and Police steps save their done flags at once, so ieTutorial does not
            // open them again on later visits.
            case "Yandere":     // ヤンデレ警告チュートリアル
                tutorialLabel.text = "受到病娇伤害的牛郎， 短时间内无法接客。 ";
                AppDataManager.IS.User.TutorialYandere = true;
                AppDataManager.IS.SaveUser("TutorialYandere");
                break;
            case "Police":      // ポリスチュートリアル
                tutorialLabel.text = "持续进行过剩的敲竹杠， 警察就会来搜查。 警察来时， 违法行为会被检举， 失去全部营业额与所持金。 ";
                AppDataManager.IS.User.TutorialPolice = true;
                AppDataManager.IS.SaveUser("TutorialPolice");
                break;
        }

        // 共通
        MyAudioManager.IS.Play("SE_button");
        // Windowed steps play the button sound, show the tutorial window with its scale tween, and
        // re-enable all input.
        tutorialWindow.SetActive(true);
        tutorialWindow.transform.FindChild("Frame").gameObject.GetComponent<TweenScale>().PlayForward();

        MyButtonManager.IS.SetUseState(true, MyButtonType.All);
    }

    // チュートリアルを閉じて、次のチュートリアルがあるか調べるメソッド
    public void CloseTutorial()
    {
        // Turns input off until the close coroutine has finished.
        MyButtonManager.IS.SetUseState(false, MyButtonType.All);

        StartCoroutine(ieCloseTutorialEffect());
    }

    private IEnumerator ieCloseTutorialEffect()
    {
        // 次のチュートリアルがあるか
        switch (openTutorialType)
        {
            // ヤンデレチュートリアル：2
            case "Yandere":
                openTutorialType = "Yandere2";
                tutorialLabel.text = "可以等待其回复， 或是在挖角页面看动画广告， 让他立刻回归。 ";
                MyAudioManager.IS.Play("SE_button");
                MyButtonManager.IS.SetUseState(true, MyButtonType.All);

                yield return null;
                yield break;

            // ポリスチュートリアル：2
            case "Police":
                openTutorialType = "Police2";
                tutorialLabel.text = "所持金0时， 第二天仍然可以继续营业。 即使没有任何商品， 也可以靠牛郎的指名费继续赚钱。 ";
                MyAudioManager.IS.Play("SE_button");
                MyButtonManager.IS.SetUseState(true, MyButtonType.All);

                yield return null;
                yield break;
        }

        // 共通
        MyAudioManager.IS.Play("SE_cancel");
        tutorialWindow.transform.FindChild("Frame").gameObject.GetComponent<TweenScale>().PlayReverse();

        // Closing the Start, HostScout or ShopOpen window places an arrow at the next target. The
        // HostScout arrow goes inside the host table.
        switch (openTutorialType)
        {
            case "Start":   // イントロダクションチュートリアル
                tutorialArrow = MyObjectNGUI.InstantiateNGUI("LCContainer1", "Prefabs/Top/TutorialArrowStart");
                break;
            case "HostScout":   // ホストスカウト用チュートリアル
                GameObject tableObj = scrollEmproyment.transform.FindChild("Table").gameObject;
                tutorialArrow = MyObjectNGUI.InstantiateNGUI(ref tableObj, "Prefabs/Top/TutorialArrowHostScout");
                tableObj = null;
                break;
            case "ShopOpen":    // ゲームストア開始用チュートリアル
                tutorialArrow = MyObjectNGUI.InstantiateNGUI("LCContainer1", "Prefabs/Top/TutorialArrowShopOpen");
                break;
        }

        // Waits for the reverse scale tween before hiding the window, clearing the type and
        // restoring input.
        yield return new WaitForSeconds(0.5f);

        tutorialWindow.SetActive(false);
        openTutorialType = null;
        MyButtonManager.IS.SetUseState(true, MyButtonType.All);
    }

    // チュートリアルの状態によってストアがボタンを受け付けるかチェックするメソッド
    public bool ChkTutorialState(string tutorialType)
    {
        // Once TutorialTop is saved, every step counts as done. Before that, each known step
        // returns its in-memory flag, and any other string returns false.
        if (AppDataManager.IS.User.TutorialTop)
        {
            return true;
        }

        switch (tutorialType)
        {
            case "Start":   // イントロダクションチュートリアル
                if (tutorialTop.Start)
                {
                    return true;
                }
                break;
            case "HostScout":   // ホストスカウト用チュートリアル
                if (tutorialTop.HostScout)
                {
                    return true;
                }
                break;
            case "HostScoutDetail": // ホストスカウト詳細用チュートリアル
                if (tutorialTop.HostScoutDetail)
                {
                    return true;
                }
                break;
            case "HostScoutEnd":    // ホストスカウト完了用チュートリアル
                if (tutorialTop.HostScoutEnd)
                {
                    return true;
                }
                break;
            case "HostScoutClose":    // ホストスカウト完了用チュートリアル
                if (tutorialTop.HostScoutClose)
                {
                    return true;
                }
                break;
            case "ShopOpen":    // ゲームストア開始用チュートリアル
                if (tutorialTop.ShopOpen)
                {
                    return true;
                }
                break;
        }
        return false;
    }
}
