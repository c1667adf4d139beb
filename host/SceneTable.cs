/*
 * Builds each scene's objects in code: Register adds one builder per scene name and makes the
 * common header prefab. Most builders make the tagged manager with SceneManager<T> and the tagged
 * containers with UIRoot, add buttons, labels and sprites under them, and pass objects and values
 * to the manager script with Set. Child looks parts up by name, so a builder calls UIRoot before
 * any Child on its result.
 */
using UnityEngine;
using static SceneBuild;

/// <summary>
/// The scenes by name, as the Unity project's scenes would hold them: each scene's manager, its
/// tagged containers, the objects its script uses, inspector values and hidden-at-start objects.
/// </summary>
static class SceneTable
{
    public static void Register()
    {
        // The Load manager is made with Obj alone and gets no SceneManager tag in this code.
        Engine.AddScene("Load", () => Obj("SceneManager").AddComponent<LoadScene>());
        Engine.AddScene("Opening", Opening);
        Engine.AddScene("Top", TopSceneTable.Build);
        Engine.AddScene("Play", PlaySceneTable.Build);
        Engine.AddScene("Repayment", Repayment);
        Engine.AddScene("Save", Save);
        Engine.AddScene("Ending", Ending);

        // The header that AppManager.GenCommonHeader copies into a scene.
        GameObject header = Prefab("Prefabs/Common/CommonHeader");
        // The four label names below must match the names GenCommonHeader passes to FindChild; a
        // missing one gives null there and the chained gameObject access throws.
        header.tag = "CommonHeader";
        foreach (string name in new[] { "LabelUserName", "LabelDay", "LabelDebt", "LabelHaveMoney" }) Label(header, name);
    }

    /// <summary>The scene's manager object, tagged SceneManager.</summary>
    public static T SceneManager<T>() where T : MonoBehaviour
    {
        GameObject go = Obj("SceneManager");
        // MyButton's default target and AppManager.AdMovie both find the manager with
        // FindGameObjectWithTag("SceneManager"), so a manager without this tag gets no button
        // calls or ad rewards.
        go.tag = "SceneManager";
        return go.AddComponent<T>();
    }

    /// <summary>Root and the tagged containers the scripts look up.</summary>
    public static GameObject UIRoot()
    {
        // The Root tag is what MyObjectNGUI.InstantiateNGUI("Root", ...) looks up when
        // GenCommonHeader places the header.
        GameObject root = Tagged("Root");
        foreach (string name in new[] { "UCContainer1", "MCContainer1", "MCContainer3", "LCContainer1", "ForGrand" }) Tagged(name, root);
        return root;
    }

    /// <summary>
    /// Transform.Find matches the child's name, not its tag, and a slash path reaches deeper; a
    /// wrong name returns null and the gameObject access throws.
    /// </summary>
    public static GameObject Child(GameObject parent, string path) { return parent.transform.Find(path).gameObject; }

    private static void Opening()
    {
        SceneManager<OpeningScene>();
        Btn(Child(UIRoot(), "MCContainer1"), "BtnStart", "CloseOpening", MyButtonType.UI);
    }

    private static void Ending()
    {
        SceneManager<EndingScene>();
        Btn(Child(UIRoot(), "MCContainer1"), "BtnNext", "NextLoop", MyButtonType.UI);
    }

    private static void Save()
    {
        SaveScene scene = SceneManager<SaveScene>();
        GameObject mc = Child(UIRoot(), "MCContainer1");
        GameObject saveMng = Obj("SaveMng", mc);
        UISprite bar = Sprite(saveMng, "BarGuage");
        bar.fillAmount = 0f;
        GameObject ok = Btn(mc, "BtnOK", "moveScene", MyButtonType.UI, null, false);

        Set(scene, "fukidashiUIL", Label(mc, "LabelFukidashi"));
        Set(scene, "SaveMng", saveMng);
        Set(scene, "SaveMngFin", Obj("SaveMngFin", mc, false));
        Set(scene, "BarGuageUIS", bar);
        Set(scene, "maxTime", 2f);
        Set(scene, "OKBtnObj", ok);
    }

    private static void Repayment()
    {
        RepaymentScene scene = SceneManager<RepaymentScene>();
        GameObject root = UIRoot();
        GameObject mc = Child(root, "MCContainer1");

        GameObject boss = Obj("Boss", Child(root, "LCContainer1"));
        Sprite(boss, "Face");
        Sprite(boss, "HandR");

        GameObject serifu = Obj("Serifu", mc, false);
        UILabel serifuLabel = Label(serifu, "LabelSerifu");
        Btn(serifu, "BtnTap", "OpenRepayment");

        // The amount in units of 10,000, one digit a label, with a button up and down for each digit.
        GameObject repayment = Obj("Repayment", mc, false);
        // Gives the fields _price1UIL to _price4UIL, each label starting at "0".
        for (int i = 1; i <= 4; i++) Set(scene, "_price" + i + "UIL", Label(repayment, "LabelPrice" + i, "0"));
        foreach (int step in new[] { 1000, 100, 10, 1 })
        {
            // These are Game buttons, so SetUseState(false) with Game or All locks them;
            // BtnDown100, for example, sends AddRepaymantMoney with -100.
            Btn(repayment, "BtnUp" + step, "AddRepaymantMoney", MyButtonType.Game, step);
            Btn(repayment, "BtnDown" + step, "AddRepaymantMoney", MyButtonType.Game, -step);
        }
        Btn(repayment, "BtnExec", "RepaymentExec");

        GameObject flush = Obj("RepaymentFlush", mc, false);
        // The tween's finish is routed to the scene manager's EndFlush.
        Tween<TweenAlpha>(flush, 1f, true, scene, "EndFlush");

        Set(scene, "_isDebug", false);
        Set(scene, "_BossObj", boss);
        Set(scene, "_serifuObj", serifu);
        Set(scene, "_serifuUIL", serifuLabel);
        // The typewriter sits on the same object as the label it types into.
        Set(scene, "_serifuTWE", serifuLabel.gameObject.AddComponent<TypewriterEffect>());
        Set(scene, "_repaymentObj", repayment);
        Set(scene, "_repaymentFlushObj", flush);
    }
}
