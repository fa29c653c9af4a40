using System;
using UnityEngine;
using LuaInterface;

/// <summary>
/// When all initialization is done, This script is to start the Game
/// </summary>
/// 
public partial class MyGameManager : MonoBehaviour
{

    #region Private Fields

    // Is Unity Editor ?
    private bool _isEditor;
    // Is Unity Mobile ?
    private bool _isMobile;

    #endregion

    // Use this for initialization
    void Start()
    {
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
