/*
 * Passes the active scene's name to the Lua CtrlManager when this object wakes and again when it
 * is destroyed.
 */
using LuaFramework;
using UnityEngine;
using UnityEngine.SceneManagement;

public class LuaSceneInit : MonoBehaviour
{
    private void Awake()
    {
        Util.CallMethod("CtrlManager", "SceneInit", SceneManager.GetActiveScene().name);
    }

    private void OnDestroy()
    {
        Util.CallMethod("CtrlManager", "OnDestoryController", SceneManager.GetActiveScene().name);
    }
}
