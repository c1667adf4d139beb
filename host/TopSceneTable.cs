/*
 * Builds the Top scene: the menu bar, start button and meteor in the lower container, the content
 * panels, windows and host list in the middle one, and the content headers in the upper one, then
 * the prefabs through Prefabs. Each panel TopScene needs is handed to it with Set under a field
 * name, and every button here names a TopScene method and uses the UI group. Build makes the root
 * itself through SceneTable.UIRoot and finds the three containers under it by name.
 */
using UnityEngine;
using static SceneBuild;

/// <summary>
/// The Top scene: TopScene's panels (hidden until opened), the host icon template, the grade-up
/// effect whose flashes hand on to GradeupEffect2, and the detail prefabs.
/// </summary>
static class TopSceneTable
{
    /// <summary>
    /// Every button in this scene uses this group, so MyButtonManager's UI lock covers them all.
    /// </summary>
    private const MyButtonType UI = MyButtonType.UI;

    public static void Build()
    {
        TopScene scene = SceneTable.SceneManager<TopScene>();
        GameObject root = SceneTable.UIRoot();
        GameObject uc = SceneTable.Child(root, "UCContainer1");
        GameObject mc = SceneTable.Child(root, "MCContainer1");
        GameObject lc = SceneTable.Child(root, "LCContainer1");

        GameObject menuBar = Obj("MenuBar", lc);
        foreach (string content in new[] { "Employment", "Gradeup", "Purchase", "Relief", "Menu", "Help" })
        {
            // Sends the content name as a string argument, for example BtnGradeup sends "Gradeup";
            // each name here, and "Credit" below, is a ContentType member name.
            Btn(menuBar, "Btn" + content, "DisplayContent", UI, content);
        }
        // The start button is assembled from its object, a scale tween and then the button, so the
        // tween sits on the same object that is stored as btnStartObj.
        GameObject start = Obj("BtnStart", lc);
        Tween<TweenScale>(start, 1f, false);
        Button(start, "GameStart", UI);
        Set(scene, "btnStartObj", start);

        GameObject tutorial = Obj("TutorialWindow", mc, false);
        GameObject tutorialFrame = Obj("Frame", tutorial);
        // The window is what TopScene gets, while the 0.3 scale tween sits on the Frame inside it;
        // the lock window below is built the same way.
        Tween<TweenScale>(tutorialFrame, 0.3f, false);
        Btn(tutorialFrame, "BtnClose", "CloseTutorial", UI);
        Set(scene, "tutorialWindow", tutorial);
        Set(scene, "tutorialLabel", Label(tutorialFrame, "LabelTutorial"));

        GameObject lockWindow = Obj("LockWindow", mc, false);
        GameObject lockFrame = Obj("Frame", lockWindow);
        Tween<TweenScale>(lockFrame, 0.3f, false);
        Label(lockFrame, "LabelMsg");
        Btn(lockFrame, "BtnClose", "CloseLockWindow", UI);
        Set(scene, "lockWindow", lockWindow);

        GameObject header = Obj("ContentHeader", uc, false);
        Sprite(header, "Title");
        Sprite(header, "Chara");
        Label(Obj("WordFrame", header), "LabelWord");
        Btn(header, "BtnClose", "CloseContent", UI);
        Set(scene, "contentHeader", header);
        GameObject headerHelp = Obj("ContentHeaderHelp", uc, false);
        Btn(headerHelp, "BtnClose", "CloseContent", UI);
        Set(scene, "contentHeaderHelp", headerHelp);

        // 雇われ店長: the icon template sits hidden in the table and is copied once per host.
        Set(scene, "contentEmproyment", Obj("ContentEmproyment", mc, false));
        GameObject scroll = Obj("ScrollEmproyment", mc, false);
        scroll.AddComponent<UIScrollView>();
        // Care, Close and Open are made under this template, so every copy of it carries all
        // three.
        GameObject iconBase = Obj("HostIconBase", Obj("Table", scroll), false);
        GameObject care = Obj("Care", iconBase, false);
        // A null method: if this is a MyButton, OnClick returns on an empty method name until
        // SetMethod gives one.
        Button(care, null, UI);
        UILabel careTime = Label(care, "LabelTime");
        // The timer is given the very label it sits on as uilTimer.
        Set(careTime.gameObject.AddComponent<HostInJurtTimer>(), "uilTimer", careTime);
        Obj("Close", iconBase, false);
        GameObject open = Obj("Open", iconBase);
        Sprite(open, "ImgHost");
        Button(SceneTable.Child(open, "ImgHost"), null, UI);
        Sprite(open, "CostTitle");
        Obj("MarkAlready", open, false);
        Label(open, "LabelCost");
        Label(open, "LabelName");
        Label(open, "LabelLv");
        Set(scene, "scrollEmproyment", scroll);

        GameObject effect = Obj("EffectEmproyment", mc, false);
        Label(effect, "LabelMsg");
        Btn(effect, "BtnClose", "CloseHostEmproymentEffect", UI);
        Set(scene, "effectEmproyment", effect);

        GameObject movieAd = Obj("MovieAdYandere", mc, false);
        GameObject before = Obj("BeforeFrame", movieAd, false);
        Sprite(before, "HostIcon");
        Btn(before, "BtnMovie", "ExecHostInjuryAd", UI);
        // The two frames close through different methods, CloseHostInjuryAdConfirm before the
        // movie and CloseHostInjuryAdExec after it.
        Btn(before, "BtnClose", "CloseHostInjuryAdConfirm", UI);
        GameObject after = Obj("AfterFrame", movieAd, false);
        Sprite(after, "HostIcon");
        Label(after, "Label");
        Btn(after, "BtnClose", "CloseHostInjuryAdExec", UI);
        Set(scene, "movieAdYandere", movieAd);

        // 改装: the exec button's collider is on only when the grade-up is allowed.
        GameObject gradeup = Obj("ContentGradeup", mc, false);
        Sprite(gradeup, "ImgBefore");
        // Lock is a child of the ImgAfter sprite's object, so it moves with that image and is
        // inactive whenever the image is.
        Obj("Lock", Sprite(gradeup, "ImgAfter").gameObject, false);
        Label(gradeup, "LabelCost");
        Label(gradeup, "LabelSerifu");
        Obj("Arrow", gradeup);
        Label(gradeup, "LabelLock", "", false);
        Sprite(gradeup, "BtnExec");
        // Sprite makes BtnExec before Child looks it up by name; Button's returned object must
        // carry a BoxCollider, or the enabled assignment throws on null.
        Button(SceneTable.Child(gradeup, "BtnExec"), "GradeupExec", UI).GetComponent<BoxCollider>().enabled = false;
        Btn(gradeup, "BtnClose", "CloseContent", UI);
        Set(scene, "contentGradeup", gradeup);

        // 購入: a tab a product kind; the icons are made into these parents.
        GameObject purchase = Obj("ContentPurchase", mc, false);
        // Drink, Food and Dessert are member names of both ProductType and PurchaseType, so
        // MyMethod.FromKeyToEnum can turn the tab argument into either.
        foreach (string kind in new[] { "Drink", "Food", "Dessert" }) Btn(purchase, "Tab" + kind, "PurchaseTab", UI, kind);
        Set(scene, "contentPurchase", purchase);
        GameObject purchaseList = Obj("ContentPurchaseList", mc, false);
        Set(scene, "contentPurchaseList", purchaseList);
        Set(scene, "purchaseDrinkParrent", Obj("Drink", purchaseList));
        Set(scene, "purchaseFoodParrent", Obj("Food", purchaseList));
        Set(scene, "purchaseDessertParrent", Obj("Dessert", purchaseList));
        Set(scene, "contentRelief", Obj("ContentRelief", mc, false));

        GameObject menu = Obj("ContentMenu", mc, false);
        Label(menu, "Sell");
        Label(menu, "Repayment");
        Sprite(menu, "BGM");
        // The BGM sprite is looked up by name and made a button calling soundOnOff; while the
        // user's IsSound is false, MyAudioManager.Play returns without playing.
        Button(SceneTable.Child(menu, "BGM"), "soundOnOff", UI);
        Btn(menu, "BtnReview", "reviewMove", UI);
        Btn(menu, "BtnTwitter", "twitterMove", UI);
        Btn(menu, "BtnLine", "lineMove", UI);
        Btn(menu, "BtnMail", "upMailer", UI);
        // Credit opens through the same DisplayContent path as the menu bar, with "Credit" as the
        // argument.
        Btn(menu, "BtnCredit", "DisplayContent", UI, "Credit");
        Btn(menu, "BtnClose", "CloseContent", UI);
        Set(scene, "contentMenu", menu);
        GameObject credit = Obj("ContentCredit", mc, false);
        Btn(credit, "BtnDeveloper", "developerPageMove", UI);
        Btn(credit, "BtnClose", "CloseContent", UI);
        Set(scene, "contentCredit", credit);
        Set(scene, "contentHelp", Obj("ContentHelp", mc, false));
        GameObject help = Obj("ScrollHelp", mc, false);
        Obj("Table", help);
        Set(scene, "scrollHelp", help);

        // Decoration: a meteor crossing the sky over and over, and the money label of the test build.
        GameObject meteor = Obj("Meteor", lc, true, -1139f, 0f);
        TweenPosition meteorPath = meteor.AddComponent<TweenPosition>();
        meteorPath.from = new Vector3(-1139f, 0f, 0f);
        meteorPath.to = new Vector3(700f, 0f, 0f);
        // Each finish calls EndTWP on the MeteorTween of the same object.
        meteorPath.onFinished.Add(new EventDelegate(meteor.AddComponent<MeteorTween>(), "EndTWP"));
        Label(uc, "DebugHaveMoney").gameObject.AddComponent<DebugHaveMoney>();

        Set(scene, "ReviewURL", "https://store.example/hostclub/review");
        Set(scene, "TwitterURL", "https://twitter.example/hostclub");
        Set(scene, "LINEURL", "https://line.example/hostclub");
        Set(scene, "DeveloperURL", "https://developer.example/");

        Prefabs();
    }

    private static void Prefabs()
    {
        // 改装エフェクト: each end of ReformText's fade calls EndFlash, which flashes five times and
        // then hands on to TopScene.GradeupEffect2.
        GameObject gradeupMC = Prefab("Prefabs/Top/ContentGradeupMC");
        // The prefab fades as a whole over 1, and its White child has a shorter 0.3 fade.
        Tween<TweenAlpha>(gradeupMC, 1f, false);
        Tween<TweenAlpha>(Obj("White", gradeupMC, false), 0.3f, false);
        GameObject reform = Obj("ReformText", gradeupMC, false);
        GradeUpRedormTextFlash flash = reform.AddComponent<GradeUpRedormTextFlash>();
        // The tween that calls EndFlash at its end is also handed to the flash script as selfTWA.
        Set(flash, "selfTWA", Tween<TweenAlpha>(reform, 0.3f, true, flash, "EndFlash"));
        foreach (string name in new[] { "Shine", "ReformCompText", "Ripple" }) Obj(name, gradeupMC, false);

        GameObject detail = Prefab("Prefabs/HostDetail/HostDetailPanel");
        GameObject container = Obj("Container", detail);
        Sprite(container, "BtnExec");
        Button(SceneTable.Child(container, "BtnExec"), null, UI);
        Obj("LvUpEffect", container, false);
        Btn(container, "BtnClose", "CloseHostDetail", UI);

        GameObject icon = Prefab("Prefabs/ContentPurchase/ProductIconBase");
        // The whole icon is the button, with its method left empty.
        Button(icon, null, UI);
        Sprite(icon, "ImgProduct");
        Label(icon, "LabelPrice");
        Label(icon, "LabelStockNum");
        Obj("ImgLock", icon, false);

        GameObject product = Prefab("Prefabs/ProductDetail/ProductDetail");
        Sprite(product, "ImgProduct");
        Sprite(product, "BtnBuy");
        Button(SceneTable.Child(product, "BtnBuy"), "PurchaseExec", UI, 0);
        // Each count button sends ProductBuyNum an int: 99 for BtnMax, 10 and 1 up, and -10 and -1
        // down.
        Btn(product, "BtnMax", "ProductBuyNum", UI, 99);
        Btn(product, "BtnUpBig", "ProductBuyNum", UI, 10);
        Btn(product, "BtnUpSmall", "ProductBuyNum", UI, 1);
        Btn(product, "BtnDownBig", "ProductBuyNum", UI, -10);
        Btn(product, "BtnDownSmall", "ProductBuyNum", UI, -1);
        Btn(product, "BtnClose", "ClosePurchaseDetail", UI);
        // These names are the only handles on the labels, as none is passed to a script here.
        foreach (string name in new[] { "LabelBigNum", "LabelSmallNum", "LabelName", "LabelDesc", "LabelUnitPrice", "LabelStockNum", "LabelTotalPrice" })
        {
            Label(product, name);
        }
    }
}
