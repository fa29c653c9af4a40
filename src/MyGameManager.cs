using System;
using UnityEngine;
using LuaInterface;

/// <summary>
/// When all initialization is done, This script is to start the Game
/// </summary>
/// 
public class MyGameManager : MonoBehaviour
{

    #region Public Variables

    // Static instance, other classes can access this script by this
    public static MyGameManager Instance { get; private set; }

    // This event is responsible for calling Lua function which will show or hide TipWindow, must be bound to "CallMainTipWindow" in Lua
    public event Action OnCallMainTipWindow;
    // This event is responsible for calling Lua function which will show or hide TipPre in Shi Tu1 / Shi Tu2, must be bound to "CallPreTipWindow" in Lua
    public event Action OnCallPreTipWindow;


    #endregion

    #region Private Fields

    // Is Unity Editor ?
    private bool _isEditor;
    // Is Unity Mobile ?
    private bool _isMobile;

    #endregion

    /// <summary>
    /// Quit Application
    /// </summary>
    public static void QuitApplication()
    {
        // Application.Quit is ignored in the Editor, so this only ends a built player.
        Application.Quit();
    }

    // Use this for initialization
    void Start()
    {
        // This is set in Start, not Awake, so Instance is still null for any script that reads it
        // earlier, such as in its own Awake.
        Instance = this;

        #region Platform

        // Check Platform
        if (Application.platform == RuntimePlatform.WindowsEditor)
        {
            // Win Editor
            _isEditor = true;
            _isMobile = false;
        }
        else if (Application.platform == RuntimePlatform.Android)
        {
            // Android
            _isEditor = false;
            _isMobile = true;
        }
        else if (Application.platform == RuntimePlatform.OSXEditor)
        {
            // OS X Editor
            _isEditor = true;
            _isMobile = false;
        }
        else if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            // Apple
            _isEditor = false;
            _isMobile = true;
        }
        else
        {
            // Current Platform is Unsupported
            _isEditor = false;
            _isMobile = false;

            // Current Platform is Unsupported
            Debug.Log("[MyGameManager] Current Platform is Unsupported.");

            // Reset
            Application.targetFrameRate = Screen.currentResolution.refreshRate;
        }

        #endregion
    }

    public void ChangeScreenToLandscape()
    {
        Debug.Log("转横...");
        // Setting a fixed orientation turns auto-rotation off until orientation is set back to
        // AutoRotation.
        Screen.orientation = ScreenOrientation.LandscapeLeft;
    }

    public void ChangeScreenToPortrait()
    {
        Debug.Log("转竖...");
        Screen.orientation = ScreenOrientation.Portrait;
    }
}
