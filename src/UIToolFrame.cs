/*
 * Shows keyed UI markers over world objects. AddBinder registers a marker RectTransform under a
 * key, and Dictionary.Add throws if the key is already used. StartWork gives that key's marker a
 * target and activates it, and LateUpdate then moves every working marker to its target's screen
 * point each frame. The StartWorkAutoStop overloads also start a coroutine that calls StopWork
 * after stopTime seconds, replacing any pending one for the same key; the Vector3 overload places
 * the marker once at a fixed position instead of tracking.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UIToolFrame : MonoBehaviour
{
    static UIToolFrame instance;//单例
    public static UIToolFrame Instance
    {
        get
        {
            if (!instance)//如果没有找到 则在scene中找
            {
                instance = GameObject.FindObjectOfType<UIToolFrame>();
            }
            return instance;
        }
    }

    RectTransform frameRect;//Image框对象
    Camera mainCamera;//主摄像机
    bool showFrame;//开始显示组件

    //为了解耦成多个对象
    Dictionary<string, UiUpdateObject> UpdateColl = new Dictionary<string, UiUpdateObject>();
    //每个key待执行的自动停止
    Dictionary<string, Coroutine> AutoStopColl = new Dictionary<string, Coroutine>();

    
    // Use this for initialization
    void Start()
    {
        mainCamera = Camera.main;
    }

    //启动
    internal void StartWork(string key, Transform tar)
    {
        if (tar == null)
        {
            return;
        }

        //指定替换物体
        foreach (var item in UpdateColl)
        {
            if (string.Equals(key, item.Key))
            {
                item.Value.Work(tar);
            }
        }
    }

    //启动自动停止
    internal void StartWorkAutoStop(string key, Transform tar,float stopTime)
    {
        if (tar == null)
        {
            return;
        }

        //指定替换物体
        foreach (var item in UpdateColl)
        {
            if (string.Equals(key, item.Key))
            {
                item.Value.Work(tar);
                // Only this key's pending auto-stop is replaced; other keys keep theirs.
                if (AutoStopColl.ContainsKey(key)) StopCoroutine(AutoStopColl[key]);
                AutoStopColl[key] = StartCoroutine(AutoStop(key, stopTime));
            }
        }
    }

    //启动自动停止
    internal void StartWorkAutoStop(string key, Vector3 pos, float stopTime)
    {
        //指定替换物体
        foreach (var item in UpdateColl)
        {
            if (string.Equals(key, item.Key))
            {
                // Working is not set, so LateUpdate leaves this position alone; if the marker is
                // already tracking from StartWork, LateUpdate overwrites it next frame.
                item.Value.UiObject.position = pos;
                item.Value.UiObject.gameObject.SetActive(true);
                if (AutoStopColl.ContainsKey(key)) StopCoroutine(AutoStopColl[key]);
                AutoStopColl[key] = StartCoroutine(AutoStop(key, stopTime));
            }
        }
    }

    //指定停止
    internal void StopWork(string key)
    {
        UpdateColl[key].Stop();
    }

    // Update is called once per frame
    void LateUpdate()
    {
        foreach (KeyValuePair<string, UiUpdateObject> item in UpdateColl)
        {
            if (!item.Value.Working) continue;

             Vector3 targetPosition = mainCamera.WorldToScreenPoint(item.Value.WorldObject.position);
            item.Value.UiObject.position = targetPosition;
        }
    }

    //外部绑定
    public void AddBinder(string key ,RectTransform uiTr)
    {
        UiUpdateObject updateObject = new UiUpdateObject(key,uiTr, null);
        UpdateColl.Add(key, updateObject);
    }

    System.Collections.IEnumerator AutoStop(string key ,float time)
    {
        // WaitForSeconds counts scaled game time, so lowering Time.timeScale delays the stop.
        yield return new WaitForSeconds(time);
        StopWork(key);
    }
}


/// <summary>
/// Holds one marker and its current target; Working is true only between Work and Stop.
/// </summary>
public class UiUpdateObject
{
    /// <summary>
    /// This constructor leaves Key null.
    /// </summary>
    public UiUpdateObject(RectTransform uiTr, Transform worldTr)
    {
        UiObject = uiTr;
        WorldObject = worldTr;
    }

    public UiUpdateObject(string key, RectTransform uiTr, Transform worldTr = null)
    {
        Key = key;
        UiObject = uiTr;
        WorldObject = worldTr;
    }
    //索引
    public string Key { get; private set; }
    //所指向替换的Tr
    public RectTransform UiObject { get; private set; }
    public Transform WorldObject { get; private set; }

    public bool Working { get; private set; }//单向

    /// <summary>
    /// Swaps the target without changing Working or visibility; null keeps the current target.
    /// </summary>
    public void NewTarget(Transform nt)
    {
        if (nt != null)
        {
            WorldObject = nt;
        }
    }

    //判断是否应该启动。
    public void Work(Transform tar)
    {
        if (tar != null)
        {
            WorldObject = tar;
            Working = true;
            UiObject.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Clears the target too, so Work must supply a new one before LateUpdate tracks again.
    /// </summary>
    public void Stop()
    {
        Working = false;
        WorldObject = null;
        UiObject.gameObject.SetActive(false);
    }
}
