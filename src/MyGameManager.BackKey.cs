/*
 * Scene-wide manager. It initialises GameData in Awake and turns the Escape key, which is also the
 * Android back button, into one of two events, chosen by whether the active scene is MainScene.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// 全局管理器——单例 
/// </summary>
public partial class MyGameManager : MonoBehaviour
{
    private static MyGameManager instance;

    /// <summary>
    /// 实例
    /// </summary>
    public static MyGameManager Instance
    {
        get
        {
            // The result is cached after the first successful FindObjectOfType. It stays null if
            // no MyGameManager exists.
            if (!instance)
            {
                instance = FindObjectOfType<MyGameManager>();
            }
            return instance;
        }
    }

    private event Action OnCallMainTipWindowHandler;

    private event Action OnCallPreTipWindowHandler;

    private void Awake()
    {
        GameData.Instance.Init();
    }

    /// <summary>
    /// 退出游戏
    /// </summary>
    public static void QuitApplication()
    {
        Application.Quit();
    }

    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            //引导界面
            var isIntroScene = SceneManager.GetActiveScene().name == "MainScene";
            // In MainScene the main tip event fires, and in any other scene the pre tip event
            // fires. With no subscribers the key press is ignored.
            if (isIntroScene)
            {
                if (OnCallMainTipWindowHandler == null)
                    return;
                OnCallMainTipWindowHandler();
            }
            else
            {
                if (OnCallPreTipWindowHandler == null)
                    return;
                OnCallPreTipWindowHandler();
            }
        }
    }


    public event Action OnCallMainTipWindow
    {
        add
        {
            // Removing first means a handler added twice is still called only once per Escape
            // press.
            OnCallMainTipWindowHandler -= value;
            OnCallMainTipWindowHandler += value;
        }
        remove { OnCallMainTipWindowHandler -= value; }
    }

    public event Action OnCallPreTipWindow
    {
        add
        {
            OnCallPreTipWindowHandler -= value;
            OnCallPreTipWindowHandler += value;
        }
        remove { OnCallPreTipWindowHandler -= value; }
    }
}
