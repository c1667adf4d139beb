using System.Globalization;
using UnityEngine;

/// <summary>
/// The start: the objects kept across scenes, with their inspector values, then the loading scene
/// that LoadScene.cs drives.
/// </summary>
public static class Boot
{
    public const string PrefsSetting = "HOSTCLUB_PLAYERPREFS";

    public static void Start(string prefsFile)
    {
        // Floats and dates are saved with ToString and read with Parse, so the culture is fixed.
        CultureInfo.DefaultThreadCurrentCulture = CultureInfo.InvariantCulture;
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;

        Engine.Reset();
        PlayerPrefs.UseFile(prefsFile);
        SceneTable.Register();

        Kept<AppManager>("AppManager", m => m.BGMVolume = 0.5f);
        Kept<MyAudioManager>("MyAudioManager", m => { });
        Kept<MyButtonManager>("MyButtonManager", m => { });
        Kept<AppDataManager>("AppDataManager", m =>
        {
            m.ProductStockMaxNum = 99;
            m.ShopGradeMaxNum = 4;
            m.HostMaxLv = 10;
            SceneBuild.Set(m, "defaultDebt", 300000000);
            SceneBuild.Set(m, "defaultHaveMoney", 500000);
        });

        Application.LoadLevel("Load");
        // The loading scene, its Start sending on, and the first frame of the scene it chose.
        for (int i = 0; i < 3; i++) Engine.Frame();
    }

    private static void Kept<T>(string name, System.Action<T> inspector) where T : MonoBehaviour
    {
        GameObject go = new GameObject(name);
        go.SetActive(false);
        inspector(go.AddComponent<T>());
        Object.DontDestroyOnLoad(go);
        go.SetActive(true);
    }
}
