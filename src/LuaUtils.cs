/*
 * Forces all canvases, then the given RectTransform's layout, to rebuild at once.
 */
using UnityEngine;
using LuaFramework;
using UnityEngine.UI;

public class LuaUtils
{
    public static void RefreshSizeFitter(RectTransform rt)
    {
        Canvas.ForceUpdateCanvases();
        LayoutRebuilder.ForceRebuildLayoutImmediate(rt);
    }
}
