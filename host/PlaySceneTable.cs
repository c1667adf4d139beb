using System.Collections.Generic;
using UnityEngine;
using static SceneBuild;

/// <summary>
/// The Play scene: PlayScene's header and panels, the inside and outside views with their doors
/// and trigger lines, the guest and host templates, and the stage, police, cut-in, order, yandere
/// and account prefabs, each animation's end wired to the method it calls.
/// </summary>
static class PlaySceneTable
{
    /// <summary>
    /// Short aliases so each table line reads as its button group.
    /// </summary>
    private const MyButtonType UI = MyButtonType.UI;
    private const MyButtonType Game = MyButtonType.Game;

    // The four seats of a stage, left to right.
    private static readonly float[] seatX = { -300f, -100f, 100f, 300f };

    public static void Build()
    {
        // The manager comes first: every Set below writes into this component.
        PlayScene scene = SceneTable.SceneManager<PlayScene>();
        GameObject root = SceneTable.UIRoot();
        GameObject uc = SceneTable.Child(root, "UCContainer1");
        GameObject mc = SceneTable.Child(root, "MCContainer1");
        GameObject lc = SceneTable.Child(root, "LCContainer1");

        GameObject header = Obj("PlayHeader", uc);
        Sprite(header, "BtnSideChange");
        // Sprite makes the child, then Child looks it up by name to wire the button onto it.
        Button(SceneTable.Child(header, "BtnSideChange"), "MoveSide", UI);
        Btn(header, "BtnPause", "GoBackHome", UI);
        // Both gauges start empty. Their "Guage" names make Show report them.
        Sprite(Obj("GuageBubble", header), "ImgGuage").fillAmount = 0f;
        Sprite(Obj("GuageMadam", header), "ImgGuage").fillAmount = 0f;
        Label(header, "LabelDaySales", "0");
        Set(scene, "_playHeader", header);

        // The day-start animation's end starts the day.
        GameObject dayStart = Obj("DayStart", mc, false);
        Tween<TweenScale>(dayStart, 1.5f, true, scene, "EndDayStart");
        Set(scene, "_dayStartObj", dayStart);

        GameObject pause = Obj("PanelPause", mc, false);
        Btn(pause, "BtnContinue", "PauseContinue", UI);
        Btn(pause, "BtnRetire", "PausePlayEnd", UI, "Retire");
        Set(scene, "_panelPause", pause);

        // 営業終了: the text's slide and the sales frame's scale each report to dayEndAnimCheck.
        GameObject dayEnd = Obj("PanelDayEnd", mc, false);
        Tween<TweenPosition>(Obj("ImgEndText", dayEnd), 0.5f, false, scene, "dayEndAnimCheck");
        GameObject sales = Obj("SalesFrame", dayEnd, false);
        Tween<TweenScale>(sales, 0.5f, true, scene, "dayEndAnimCheck");
        // Skip and End start with their colliders off, so Show lists them as "(off)" until the
        // colliders are enabled.
        Button(sales, "EndMoneyLabelSkip", Game).GetComponent<BoxCollider>().enabled = false;
        foreach (string name in new[] { "LabelRegularEarning", "LabelScamEarning", "LabelTotalEarning" }) Label(sales, name);
        Btn(sales, "BtnEnd", "PausePlayEnd", Game, "DayEnd").GetComponent<BoxCollider>().enabled = false;
        Set(scene, "_panelDayEnd", dayEnd);

        // One entry per seat, all at (0, 320), the same height DoorInSide is placed at.
        Set(scene, "_listInDoorPos", new List<Vector2> { V(0f, 320f), V(0f, 320f), V(0f, 320f), V(0f, 320f) });
        scene.PlaySeconds = 60f;
        Set(scene, "_serviceTimeBaseSecounds", 10f);
        scene.AddMadamPer = 20f;
        scene.CharaMoveSpeed = 20f;
        Set(scene, "_combiWaitTime", 0.3f);
        Set(scene, "LINEURL", "https://line.example/hostclub");

        // The outside view sits 1280 to the right of the inside; MoveSide slides between them.
        GameObject playSide = Obj("PlaySide", lc);
        GameObject inSide = Obj("InSide", playSide);
        // The outside view starts 1280 to the right of the inside view, at the same height.
        GameObject outSide = Obj("OutSide", playSide, true, 1280f, 0f);
        Set(scene, "_playSide", playSide);
        Set(scene, "_inSide", inSide);
        Set(scene, "_outSide", outSide);
        // The inside door sits at y 320, the outside door at y 100.
        Set(scene, "_doorInSide", Door(scene, "DoorInSide", inSide, 320f));
        Set(scene, "_doorOutSide", Door(scene, "DoorOutSide", outSide, 100f));
        // Passers-by walk across the entrance line; those who enter cross the shop line to the door.
        GameObject entrance = Obj("OutInLineCorider", outSide, true, 0f, -130f);
        Box(entrance, 10f, 200f);
        entrance.AddComponent<OutInLineCorider>();
        // At y 90 the shop line lies between an entering guest's pause point (40) and goal (130).
        GameObject shopLine = Obj("InShopLine", outSide, true, 0f, 90f);
        Box(shopLine, 200f, 10f);
        shopLine.AddComponent<InShopLine>();
        Set(scene, "_guestInPrefab", GuestIn());
        Set(scene, "_guestOurPrefab", GuestOut());

        GameObject iconPanel = Obj("HostIconPanel", lc);
        Set(scene, "_hostIconPanel", iconPanel);
        Set(scene, "_hostIconParrentObj", Obj("HostIconParrent", iconPanel));
        GameObject icon = Template("HostIconBase");
        icon.AddComponent<UISprite>();
        icon.AddComponent<UIDragScrollView>();
        // With no method set, Show leaves this button out.
        Button(icon, null, Game);
        Label(icon, "LabelLv");
        Obj("IconSelect", icon, false);
        Obj("Injury", icon, false);
        Set(scene, "_baseHostIconObj", icon);
        GameObject chara = Template("HostCharaParrent");
        Sprite(chara, "ImgHost");
        Obj("ImgTipExclamation", chara, false);
        Set(scene, "_HostCharaParrent", chara);

        GameObject order = Obj("OrderPanel", mc, false);
        Obj("Grid", order).AddComponent<UIGrid>();
        Label(order, "LabelTotalPrice");
        Btn(order, "BtnClose", "CloseOrderCancel", Game);
        Set(scene, "_orderPanel", order);
        Set(scene, "_orderIntervalBase", 3f);
        Set(scene, "_orderListMaxnum", 3);
        Set(scene, "_accountPanel", Obj("AccountPanel", mc, false));
        Set(scene, "intersAdOutSideFrequency", 3);

        GameObject tutorial = Obj("TutorialWindow", mc, false);
        GameObject tutorialFrame = Obj("Frame", tutorial);
        Tween<TweenScale>(tutorialFrame, 0.3f, false);
        Btn(tutorialFrame, "BtnClose", "CloseTutorial", Game);
        Set(scene, "tutorialWindow", tutorial);
        Set(scene, "tutorialLabel", Label(tutorialFrame, "LabelTutorial"));

        GameObject bubble = Obj("BubbleMode", mc, false);
        Tween<TweenPosition>(bubble, 0.5f, false);
        Obj("Ball", bubble).AddComponent<UISpriteAnimation>();
        Obj("Bg", bubble, false);
        Obj("OnEffect", bubble, false);
        Set(scene, "_bubbleModeObj", bubble);
        Set(scene, "_bubbleSeconds", 20f);
        Set(scene, "_bubbleInUpRate", 2f);
        Set(scene, "policeMovieAdRate", 50);
        Set(scene, "_itemDownPer", new[] { 10f, 30f, 60f, 100f });

        // Stg1 to Stg4 all get the same seat layout and rates.
        for (int grade = 1; grade <= 4; grade++) Stage(grade);
        Police(scene);
        CutIns(scene);
        Orders();
        Account(scene);
    }

    private static Door Door(PlayScene scene, string name, GameObject parent, float y)
    {
        GameObject go = Obj(name, parent, true, 0f, y);
        Door door = go.AddComponent<Door>();
        Set(door, "gcPlay", scene);
        Set(door, "doorLTRS", Obj("DoorL", go).transform);
        Set(door, "doorRTRS", Obj("DoorR", go).transform);
        // Each leaf starts 25 from the centre and ends 75 out, so it moves 50 between start and
        // end.
        Set(door, "doorLStartPos", V(-25f, 0f));
        Set(door, "doorLEndPos", V(-75f, 0f));
        Set(door, "doorRStartPos", V(25f, 0f));
        Set(door, "doorREndPos", V(75f, 0f));
        return door;
    }

    /// <summary>A passer-by: walks across outside; a tap on its sparkle fills the madam gauge.</summary>
    private static GameObject GuestOut()
    {
        GameObject go = Template("GuestOutParrent");
        GuestOut guest = go.AddComponent<GuestOut>();
        Set(guest, "entrancePausePosition", V(0f, 40f));
        Set(guest, "entranceGoalPosition", V(0f, 130f));
        guest.OutGuestMovePatterns = new[]
        {
            new OutGuestMovePattern { LeftPosition = V(-600f, -100f), RightPosition = V(600f, -100f) },
            new OutGuestMovePattern { LeftPosition = V(-600f, -160f), RightPosition = V(600f, -160f) },
        };
        Box(go, 40f, 40f);
        go.AddComponent<DepthAdjustParrent>();
        GameObject img = Obj("ImgGuest", go);
        img.AddComponent<UISprite>();
        img.AddComponent<UISpriteAnimation>();
        GameObject effect = Obj("Effect", img);
        effect.AddComponent<UISprite>();
        effect.AddComponent<UISpriteAnimation>();
        // The handler's target is the passer-by itself, not the scene manager.
        Button(effect, "AddMadamGuage", Game, null, go);
        Box(effect, 40f, 40f);
        return go;
    }

    /// <summary>A guest inside: walks to the seat, shows the host tip and the heart.</summary>
    private static GameObject GuestIn()
    {
        GameObject go = Template("GuestInParrent");
        GuestIn guest = go.AddComponent<GuestIn>();
        Box(go, 40f, 40f);
        // The guest image starts hidden.
        GameObject img = Obj("ImgGuest", go, false);
        img.AddComponent<UISprite>();
        img.AddComponent<UISpriteAnimation>();
        Set(guest, "charaObj", img);
        Set(guest, "depthAdjustParrent", go.AddComponent<DepthAdjustParrent>());
        GameObject tips = Obj("TipIcons", go);
        Sprite(tips, "ImgTipHost", false);
        Button(SceneTable.Child(tips, "ImgTipHost"), null, Game);
        GameObject heartObj = Obj("ImgTipHeart", tips, false);
        heartObj.AddComponent<UISprite>();
        Heart heart = heartObj.AddComponent<Heart>();
        Set(heart, "gcGuestIn", guest);
        Set(heart, "duration", 1f);
        Set(heart, "addYPos", 30f);
        Set(heart, "heartTWA", Tween<TweenAlpha>(heartObj, 1f, false));
        HeartStartPosition[] starts = new HeartStartPosition[4];
        // One entry per direction value 0 to 3, all at (0, 60). The cast relies on the enum
        // holding values 0 to 3.
        for (int i = 0; i < 4; i++) starts[i] = new HeartStartPosition { GuestDirection = (CharaDirectionInType)i, HPosition = V(0f, 60f) };
        Set(heart, "heartStartPositions", starts);
        Obj("ImgTipExclamation", tips, false);
        return go;
    }

    /// <summary>Stg{grade}: four seats, two duo and two trio combinations, their tap areas and the judge lines.</summary>
    private static void Stage(int grade)
    {
        GameObject stage = Prefab("Prefabs/Play/Stg" + grade);
        StgSetting setting = stage.AddComponent<StgSetting>();
        setting.BubbleCalc = 5f;
        // Solo, duo and trio rates add up to 100 (60 + 30 + 10).
        setting.InRate = 60;
        setting.InSoloRate = 60;
        setting.InDuoRate = 30;
        setting.InTrioRate = 10;
        setting.AppearLastGuestID = 15;
        // A new guest comes every 3 to 6 seconds.
        setting.GuestCreateIntervalMin = 3f;
        setting.GuestCreateIntervalMax = 6f;
        setting.startEndPosition = V(0f, 300f);
        setting.leaveDoorWaitPosition = V(0f, 250f);
        setting.InGuestMovePatterns = new GuestMovePattern[seatX.Length];
        setting.HostSitdownPositions = new HostSitdownPosition[seatX.Length];
        for (int i = 0; i < seatX.Length; i++)
        {
            float x = seatX[i];
            // Seats left of centre face FrontLeft and seats right of centre face FrontRight. On
            // the way back, left seats turn BackRight and right seats turn BackLeft.
            CharaDirectionInType facing = x < 0f ? CharaDirectionInType.FrontLeft : CharaDirectionInType.FrontRight;
            // Each guest walks to (0, 200), then to just above its seat at (x, 50), and then sits
            // at (x, 40).
            setting.InGuestMovePatterns[i] = new GuestMovePattern
            {
                SitdownDirection = facing,
                SitdownPositonData = V(x, 40f),
                YandereFinishPositionData = V(x + 40f, 40f),
                YandereFinishDirection = facing,
                MovePathPattern = new[]
                {
                    new GuestMovePos { PositonData = V(0f, 200f), ComeDirection = CharaDirectionInType.FrontLeft, ReturnDirection = CharaDirectionInType.BackLeft },
                    new GuestMovePos { PositonData = V(x, 50f), ComeDirection = facing, ReturnDirection = x < 0f ? CharaDirectionInType.BackRight : CharaDirectionInType.BackLeft },
                },
            };
            // The host sits 60 to the right of the guest: the seat at -300 puts its host at -240.
            setting.HostSitdownPositions[i] = new HostSitdownPosition { CharaDirection = facing, SitdownPositonData = V(x + 60f, 40f) };
            // Solo areas numbered 1 to 4 match seats 0 to 3.
            TapArea(stage, "SeatTapAreaSolo_" + (i + 1), x);
        }
        // The combinations are indexes into seatX, with no seat shared between the two duos.
        setting.TwoSeatCombi = new[] { "0,1", "2,3" };
        setting.ThreeSeatCombi = new[] { "0,1,2", "1,2,3" };
        // Duo areas sit midway between their seats: (-300 + -100) / 2 = -200. Trio areas sit at
        // the mean of their three seats: (-300 - 100 + 100) / 3 = -100.
        TapArea(stage, "SeatTapAreaDuo_1", -200f);
        TapArea(stage, "SeatTapAreaDuo_2", 200f);
        TapArea(stage, "SeatTapAreaTrio_1", -100f);
        TapArea(stage, "SeatTapAreaTrio_2", 100f);
        // Guests cross InJudgeCorider on the way in, OutJudgeCorider on the way out through the door.
        Box(Obj("InJudgeCorider", stage, true, 0f, 240f), 200f, 10f);
        Box(Obj("OutJudgeCorider", stage, true, 0f, 280f), 200f, 10f);
    }

    private static void TapArea(GameObject stage, string name, float x)
    {
        // Every tap area starts hidden at y 100, above the seats at 40.
        GameObject area = Obj(name, stage, false, x, 100f);
        area.tag = "StgTapArea";
        Button(area, null, Game);
        Sprite(area, "TipIcon", false);
        // The "Guage" name makes Show report each area's service-time fill.
        GameObject gauge = Obj("Guage", Obj("GuageBg", area));
        gauge.AddComponent<UISprite>();
        gauge.AddComponent<ServiceTimeGuage>();
    }

    /// <summary>The walkers outside and the raid, each step's animation handing on to the next.</summary>
    private static void Police(PlayScene scene)
    {
        GameObject walker = Prefab("Prefabs/Play/PoliceOutParrent", false);
        // The police lane at -200 runs below both passer-by lanes.
        walker.AddComponent<PoliceOut>().OutPoliceMovePatterns = new[]
        {
            new OutGuestMovePattern { LeftPosition = V(-600f, -200f), RightPosition = V(600f, -200f) },
        };
        Sprite(walker, "ImgPolice").gameObject.AddComponent<UISpriteAnimation>();

        GameObject raid = Prefab("Prefabs/Play/PoliceAppear");
        PoliceAppear appear = raid.AddComponent<PoliceAppear>();
        GameObject mcPanel = Obj("MCPanel", raid);
        Obj("Bg", mcPanel, false);
        Obj("RedFlush", mcPanel, false);
        GameObject fadeMC = Obj("AllFadeMC", mcPanel);
        // The full fade reports to PoliceAppear. The text steps below report to
        // PoliceAppearTextTween instead.
        Tween<TweenAlpha>(fadeMC, 1f, false, appear, "EndAllFade");
        GameObject text = Obj("PoliceAppearText", fadeMC, false);
        PoliceAppearTextTween textTween = text.AddComponent<PoliceAppearTextTween>();
        Tween<TweenPosition>(text, 0.5f, false);
        Tween<TweenAlpha>(text, 0.3f, false, textTween, "TextFlashing");
        for (int i = 1; i <= 4; i++)
        {
            GameObject part = Obj("Text" + i, text, false);
            // All four parts end in EndTW. The fields text1 to text4 must carry these names.
            Tween<TweenScale>(part, 0.3f, true, textTween, "EndTW");
            Set(textTween, "text" + i, part);
        }
        GameObject imgPolice = Obj("ImgPolice", fadeMC, false);
        Tween<TweenAlpha>(imgPolice, 1f, true, textTween, "EndPoliceAlpha");

        GameObject bossyuu = Obj("BossyuuMC", mcPanel);
        GameObject textFrame = Obj("TextFrame", bossyuu, false);
        Tween<TweenAlpha>(textFrame, 0.5f, true, appear, "EndBossyuuFrameTWA");
        Tween<TweenPosition>(textFrame, 0.5f, false);
        for (int i = 1; i <= 5; i++)
        {
            GameObject part = Obj("Text" + i, textFrame, false);
            Tween<TweenAlpha>(part, 0.3f, true, appear, "BossyuuTextEffect");
            // The fields bossyuuText1 to bossyuuText5 must carry these names. Each part's fade
            // calls BossyuuTextEffect.
            Set(appear, "bossyuuText" + i, part);
        }
        GameObject labelFrame = Obj("LabelFrame", bossyuu, false);
        Tween<TweenAlpha>(labelFrame, 0.5f, true, appear, "EndLabelFrameTWA");
        GameObject labels = Obj("Label", labelFrame, false);
        Label(labels, "LabelHaveMoney");
        Label(labels, "LabelDaySale");
        // The button starts hidden and passes "Police" to PausePlayEnd.
        Btn(labelFrame, "BtnTap", "PausePlayEnd", Game, "Police", false);
        // The revival ad is AppManager's, kept across scenes.
        Button(Obj("BtnMovieAd", labelFrame, false), "AdMovie", Game, "Police", GameObject.Find("AppManager"));
        GameObject revival = Obj("LabelFrameRevival", bossyuu, false);
        Label(Obj("Label", revival), "LabelHaveMoney");
        Btn(revival, "BtnTap", "PausePlayEnd", Game, "PoliceRevival");

        GameObject lcPanel = Obj("LCPanel", raid);
        GameObject fadeLC = Obj("AllFadeLC", lcPanel);
        Tween<TweenAlpha>(fadeLC, 1f, false);
        Label(Obj("FrameWord", fadeLC, false), "LabelWord");
        Btn(fadeLC, "BtnTap", "PoliceNext", Game, null, false);

        Set(appear, "fadeMC", fadeMC);
        Set(appear, "fadeLC", fadeLC);
        Set(appear, "bossyuuTextFrame", textFrame);
        Set(appear, "bossyuuLabelFrame", labelFrame);
    }

    /// <summary>The bubble cut-in (scale, then the flash) and the host cut-in that DOTween moves.</summary>
    private static void CutIns(PlayScene scene)
    {
        GameObject bubble = Prefab("Prefabs/Play/BubbleCutInPanel");
        BubbleCutIn cutIn = bubble.AddComponent<BubbleCutIn>();
        Tween<TweenScale>(bubble, 1f, true, scene, "EndBubbleCutInScale");
        // The flash's fade end calls EndBubbleCutIn on the scene, after the panel's scale has
        // called EndBubbleCutInScale.
        Set(cutIn, "flushTWA", Tween<TweenAlpha>(Obj("Flush", bubble, false), 0.5f, false, scene, "EndBubbleCutIn"));

        GameObject host = Prefab("Prefabs/Play/HostCutInPanel");
        foreach (string name in new[] { "MoveObj", "ZoomObj" })
        {
            // MoveObj starts at x -1040, ZoomObj at the centre. Both carry the same images.
            GameObject part = Obj(name, host, false, name == "MoveObj" ? -1040f : 0f, 0f);
            Sprite(part, "ImgHost");
            foreach (string image in new[] { "ImgText", "ImgItemText", "ImgBottakuri" }) Sprite(part, image, false);
        }
        Tween<TweenAlpha>(Obj("ItemEffect", host, false), 0.5f, false);

        GameObject yandere = Prefab("Prefabs/Play/YanderePanel");
        GameObject serifu = Obj("Serifu", yandere, false);
        Label(serifu, "LabelSerifu");
        Sprite(serifu, "ImgYandere", false);
        Btn(serifu, "BtnTap", null, Game);
        Obj("Bg", yandere, false);
        Tween<TweenAlpha>(Sprite(yandere, "ImgFlash", false).gameObject, 0.5f, false);
        GameObject damage = Obj("Damage", yandere, false);
        Sprite(damage, "HostIcon");
        Label(damage, "LabelWord");
        Btn(damage, "BtnTop", null, Game);
    }

    private static void Orders()
    {
        GameObject row = Prefab("Prefabs/Play/OrderProduct");
        Sprite(row, "ImgProduct");
        Label(row, "LabelPrice");
        Label(row, "LabelOrderNum");
        Obj("ImgStockOut", row, false);
        GameObject button = Obj("Button", row);
        button.AddComponent<UISprite>();
        Button(button, null, Game);
        Label(button, "LabelStockNum");
    }

    /// <summary>The bill, the whine screen's items, success and fail (whose animation ends in EndLeafAnim), and the item flash.</summary>
    private static void Account(PlayScene scene)
    {
        GameObject account = Prefab("Prefabs/Play/Account/Account");
        foreach (string name in new[] { "LabelServiceTime", "LabelChargePrice", "LabelPrice", "Label1", "Label2", "Label3", "Label4" }) Label(account, name);
        Btn(account, "BtnAccount", null, Game);
        // Each step gets an up and a down button, passing the step as an int: BtnDown100 passes
        // -100.
        foreach (int step in new[] { 1000, 100, 10, 1 })
        {
            Btn(account, "BtnUp" + step, "AddScamPrice", Game, step);
            Btn(account, "BtnDown" + step, "AddScamPrice", Game, -step);
        }
        Btn(account, "BtnRegular", "AccountRegular", Game);
        GuestImages(account);

        // A whining guest is talked round with an item, or given the regular price.
        GameObject whine = Prefab("Prefabs/Play/Account/Whine");
        for (int i = 1; i <= 4; i++)
        {
            Sprite(whine, "BtnItem" + i);
            Button(SceneTable.Child(whine, "BtnItem" + i), null, Game);
        }
        Btn(whine, "BtnRegular", "AccountRegular", Game);
        GuestImages(whine);

        GameObject success = Prefab("Prefabs/Play/Account/ScamSuccess");
        Label(success, "LabelPayMoney");
        Btn(success, "BtnClose", "CloseAccount", Game);
        GuestImages(success);

        GameObject fail = Prefab("Prefabs/Play/Account/ScamFail");
        // The fail screen's fade end calls EndLeafAnim on the scene.
        Tween<TweenAlpha>(fail, 1f, true, scene, "EndLeafAnim");
        Obj("ImgMiss", fail, false);
        Btn(fail, "BtnBack", "CloseAccount", Game, null, false);
        GuestImages(fail);

        // The flash's own fade is reversed later; its child's fade-out ends the item's roll.
        GameObject itemFlash = Prefab("Prefabs/Play/Account/ButtakuriItemUseFlash");
        Tween<TweenAlpha>(itemFlash, 0.5f, false);
        Tween<TweenAlpha>(Obj("FadeOut", itemFlash), 1f, true, scene, "ItemUseCutInEndFadeOutEnd");
    }

    private static void GuestImages(GameObject content)
    {
        // The three guest slots, left, centre and right, start hidden.
        foreach (string slot in new[] { "L", "C", "R" }) Sprite(content, "ImgGuest" + slot, false);
    }
}
