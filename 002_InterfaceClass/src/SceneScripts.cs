/*
 * Registers a handler at app start that runs after every scene load. Any scene not named MainScene
 * is treated as a game scene. The handler deactivates that scene's initially hidden objects and
 * then adds PurchaseManager, plus either MainManager or GameManagerHelper, to the GameManager
 * object.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// 启动时注册：每个场景载入后，隐藏场景中开始时不显示的面板和按钮，并把该场景的脚本加到GameManager上。
/// </summary>
public static class SceneScripts
{
    private static readonly string[] mainSceneHidden = { "Canvas/Cover", "Canvas/SettingsContainer", "Canvas/ProductsContainer",
        "Canvas/MoreAppsContainer", "Canvas/HelpInstructionsContainer", "Canvas/ItemParent/ScrollRect/ResultItemsTitle", "Canvas/LogoContainer/ReturnBtn" };
    private static readonly string[] gameSceneHidden = { "Canvas/Cover", "Canvas/SettingsContainer", "Canvas/FileContainer",
        "Canvas/ProductsContainer", "Canvas/LogoContainer/HelpBtn" };

    [RuntimeInitializeOnLoadMethod]
    static void onAppStart()
    {
        SceneManager.sceneLoaded += sceneLoaded;
    }

    static void sceneLoaded(Scene scene, LoadSceneMode mode)
    {
        bool isMainScene = scene.name == "MainScene";
        foreach (string path in isMainScene ? mainSceneHidden : gameSceneHidden)
        {
            // GameObject.Find only finds active objects, so each path must exist and be active at
            // load time, or SetActive throws on null. The objects have already woken before they
            // are hidden.
            GameObject.Find(path).SetActive(false);
        }

        GameObject gameManager = GameObject.Find("GameManager");
        // PurchaseManager is added in both scenes, so purchase buttons work on either.
        gameManager.AddComponent<PurchaseManager>();
        if (isMainScene)
        {
            gameManager.AddComponent<MainManager>();
        }
        else
        {
            // GameManagerHelper.Awake then adds the screen script named by ScriptName, so
            // ScriptName must already be set.
            gameManager.AddComponent<GameManagerHelper>();
        }
    }
}
