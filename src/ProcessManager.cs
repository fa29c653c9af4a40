/*
 * Runs the modes for viewing, disassembling and installing a model's parts; disassembly and
 * installation each have a guided and a practice form. LocalSort must run first, because it orders
 * GameData's disassembly and installation entries by Step into the arrays that the guided modes
 * walk with currentIndex. Each OnClick handler does the same things in order. It puts parts back
 * at their stored local positions, resets the entries, asks Lua's ToolsCtrl to rebuild its UI, and
 * begins the first step. Setting ProcessType then passes the mode to UITagUpdate. StartCurrentSep,
 * ShowTargetInst and the Stop methods act only when ProcessType matches their mode.
 */
using LuaFramework;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 流程管理
/// </summary>

public class ProcessManager : MonoBehaviour,IDependent
{
    private static ProcessManager instance = null;

    private ProcessType processType;

    /// <summary>
    /// LocalSort fills this in ascending Step order; the guided disassembly indexes it with
    /// currentIndex.
    /// </summary>
    private Separation[] sortedComps;
    private Installation[] sortedInstalls;
    /// <summary>
    /// This is the position in sortedComps or sortedInstalls, whichever mode ran last; every mode
    /// entry resets it to 0.
    /// </summary>
    private int currentIndex;
    /// <summary>
    /// GetBaseTarget sets this to the last entry it showed; it stays null until then, which
    /// OnClickHide checks.
    /// </summary>
    private BaseInfo currentBaseInfo;
    /// <summary>
    /// SetSepContainer sets both bounds and CanChaiXie reads them; both are 0 until SetSepContainer
    /// runs.
    /// </summary>
    private float xMin;
    private float yMax;

    public static ProcessManager Instance
    {
        get
        {
            // Unity's bool conversion also treats a destroyed instance as missing, so a fresh
            // scene search replaces it.
            if (!instance)
                instance = FindObjectOfType<ProcessManager>();
            return instance;
        }
    }

    /// <summary>
    /// 当前操作类型
    /// </summary>
    public ProcessType ProcessType
    {
        get { return processType; }
        set
        {
            processType = value;
            // Setting the property rather than the field keeps UITagUpdate in step with the
            // current mode.
            m_TagUpdate.CurrentType(processType);
        }
    }

    /// <summary>
    /// Each access re-reads the singleton; nothing is cached here.
    /// </summary>
    private GameData m_Data { get { return GameData.Instance; } }
    private TargetControl m_TargetControl { get { return TargetControl.Instance; } }
    private UIToolArrow m_UiToolArrow { get { return UIToolArrow.Instance; } }
    private UIToolFrame m_UiToolFrame { get { return UIToolFrame.Instance; } }
    private UITagUpdate m_TagUpdate { get { return UITagUpdate.Instance; } }

    public void Initialization()
    {
        // Reading Instance resolves and caches the singleton; the local itself is not used.
        var pm = ProcessManager.Instance;
    }

    internal void LocalSort()
    {
        // This must run before any disassembly or installation mode, since those index these
        // arrays at currentIndex 0.
        sortedComps = SelectSort(m_Data.DisassemblyColl);
        sortedInstalls = SelectSort(m_Data.InstallationColl);
    }

    internal void GetBaseTarget(string tname)
    {
        BaseInfo bif;
        // An unknown name leaves currentBaseInfo as it was and shows nothing.
        if (m_Data.BaseInfoColl.TryGetValue(tname, out bif))
        {
            currentBaseInfo = bif;
            bif.ShowUiInfo();
        }
    }

    public void OnClickHide()
    {
        if (currentBaseInfo == null)
            return;
        currentBaseInfo.Hide();
    }

    public void OnClickShowAll()
    {
        // The mode's setup runs before ProcessType is set, and the tag updater starts only after
        // it has received the new type.
        ProcessNormal();
        ProcessType = ProcessType.Base;

        UITagUpdate.Instance.StartWork();
    }

    /// <summary>
    /// 拆卸
    /// </summary>
    public void OnClickChaiJie()
    {
        ProcessSeparation();
        ProcessType = ProcessType.ChaiJie;

        UITagUpdate.Instance.StartWork();
    }

    public void OnClickSeparationPrac()
    {
        SeparationPrac();
        ProcessType = ProcessType.ChaiJie;

        UITagUpdate.Instance.StartWork();
    }

    /// <summary>
    /// 安装
    /// </summary>
    public void OnClickAnZhuang()
    {
        ProcessInstallation();
        ProcessType = ProcessType.AnZhuang;

        // Installation stops the tag updater instead of starting it.
        UITagUpdate.Instance.StopWork();
    }

    public void OnClickInstallPrac()
    {
        InstallationPractice();
        ProcessType = ProcessType.AnZhuang;

        UITagUpdate.Instance.StopWork();
    }

    /// <summary>
    /// 选择排序(优化)
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="tdc"></param>
    /// <returns></returns>
    private T[] SelectSort<T>(Dictionary<int, T> tdc) where T : ControllerBase
    {
        // The values are copied out, so sorting leaves the dictionary untouched; an empty
        // dictionary yields an empty array.
        List<T> list = new List<T>();
        foreach (KeyValuePair<int, T> kv in tdc)
        {
            list.Add(kv.Value);
        }

        // Worked case: for Steps 3,1,2, pass 0 swaps 3 and 1 to give 1,3,2, pass 1 swaps 3 and 2
        // to give 1,2,3, and pass 2 swaps an element with itself.
        for (int i = 0; i < list.Count; i++)
        {
            int minValue = list[i].Step;//假如第一个元素值是最小的
            int minValueStep = i;//假设arr[0]下标
            for (int j = i + 1; j < list.Count; j++)
            {
                int value = list[j].Step;
                // The strict < keeps the earliest of equal minima; entries with the same Step can
                // still be reordered by later swaps.
                if (value < minValue)
                {
                    minValue = value;//记录最小的值
                    minValueStep = j;//记录下标
                }
            }
            //交换，将小的放在最左边
            T temp = list[i];
            list[i] = list[minValueStep];
            list[minValueStep] = temp;
        }

        return list.ToArray();
    }

    /// <summary>
    /// 整体一览
    /// </summary>
    private void ProcessNormal()
    {
        //相机状态
        m_TargetControl.NormalMode();
        //所有组件的位置调整
        foreach (KeyValuePair<Transform, Vector3> kv in m_Data.TargetsOrigColl)
        {
            // Hidden parts are reactivated before they move back to their stored local positions.
            kv.Key.gameObject.SetActive(true);
            kv.Key.localPosition = kv.Value;
        }

        //替换箭头/框提示/动画为激活状态
        foreach (KeyValuePair<string, BaseInfo> kv in m_Data.BaseInfoColl)
        {
            kv.Value.Active();
        }
    }

    /// <summary>
    /// 拆卸
    /// </summary>
    private void ProcessSeparation()
    {
        currentIndex = 0;

        TargetControl.Instance.SeparationMode();

        foreach (KeyValuePair<Transform, Vector3> kv in m_Data.TargetsOrigColl)
        {
            // Only local positions are restored here; unlike ProcessNormal, parts are not
            // reactivated.
            kv.Key.localPosition = kv.Value;
        }

        foreach (KeyValuePair<int, Separation> kv in m_Data.DisassemblyColl)
        {
            kv.Value.SetNormalMode();
            kv.Value.Reset();
        }

        m_TagUpdate.ResetClosedList();

        // Lua's ToolsCtrl.ChaiXieInit runs after every entry is reset and before the first step
        // begins.
        Util.CallMethod("ToolsCtrl", "ChaiXieInit");


        // Only the lowest Step begins here; NextSeparation begins each later one.
        sortedComps[currentIndex].Begin();
    }

    private void SeparationPrac()
    {
        currentIndex = 0;
        TargetControl.Instance.SeparationPracMode();

        foreach (KeyValuePair<Transform, Vector3> kv in m_Data.TargetsOrigColl)
        {
            kv.Key.localPosition = kv.Value;
        }
        foreach (KeyValuePair<int, Separation> kv in m_Data.DisassemblyColl)
        {
            kv.Value.SetPracticeMode();
            kv.Value.Reset();
        }

        Util.CallMethod("ToolsCtrl", "ChaiXieInit");
        Util.CallMethod("ToolsCtrl", "HideTip");
        // This tells Lua which tutorial button to show; InstallationPractice passes AnZhuang.
        Util.CallMethod("ToolsCtrl", "ShowTutorialBtn", new object[] { "ChaiJie" });

        // Only the first sorted step starts. NextSeparationPrac compares an index against
        // currentIndex but does not advance it.
        sortedComps[currentIndex].Begin();
    }

    /// <summary>
    /// 安装
    /// </summary>
    private void ProcessInstallation()
    {
        currentIndex = 0;


        // There is one slot per installation, filled below in dictionary enumeration order rather
        // than Step order.
        TransmitterLite[] trans = new TransmitterLite[GameData.Instance.InstallationColl.Count];

        //目标组件/配件的移动
        foreach (KeyValuePair<Transform, Vector3> kv in m_Data.TargetsOrigColl)
        {
            kv.Key.localPosition = kv.Value;
        }

        int i = 0;
        foreach (KeyValuePair<int, Installation> kv in m_Data.InstallationColl)
        {
            trans[i].step = kv.Value.Step;
            trans[i].uiImageName = kv.Value.UiImageName;
            trans[i].iconText = kv.Value.IconName;

            //初始化各个配置信息初始状态
            kv.Value.SetNormalMode();
            kv.Value.Reset();
            i++;
        }

        //创建UI提示
        Util.CallMethod("ToolsCtrl", "CreateInstallElements", trans, string.Empty);
        // AnZhuangInit runs after CreateInstallElements has received the full trans array.
        Util.CallMethod("ToolsCtrl", "AnZhuangInit");

        sortedInstalls[currentIndex].Begin();

        // Passing null leaves the camera with no selected installation until ShowTargetInst picks
        // one.
        m_TargetControl.InstallationMode(null);
    }

    private void InstallationPractice()
    {
        currentIndex = 0;

        TransmitterLite[] trans = new TransmitterLite[m_Data.InstallationColl.Count];

        foreach (KeyValuePair<Transform, Vector3> kv in m_Data.TargetsOrigColl)
        {
            kv.Key.localPosition = kv.Value;
        }

        //打乱 安装步骤顺序
        List<int> stepList = new List<int>();
        foreach (KeyValuePair<int, Installation> kv in m_Data.InstallationColl)
        {
            stepList.Add(kv.Value.Step);
        }

        // The count is captured first because stepList shrinks as steps are drawn.
        int countInt = stepList.Count;
        for (int i = 0; i < countInt; i++)
        {
            // With int bounds, Random.Range excludes the maximum, so the index always fits the
            // remaining list. Example: for steps 1,2,3, index 2 puts step 3 in trans[0] and leaves
            // 1,2 to draw from.
            int randomIndex = UnityEngine.Random.Range(0, stepList.Count);
            int step = stepList[randomIndex];
            foreach (KeyValuePair<int, Installation> kv in m_Data.InstallationColl)
            {
                if (kv.Value.Step == step)
                {
                    trans[i].step = kv.Value.Step;
                    trans[i].uiImageName = kv.Value.UiImageName;
                    trans[i].iconText = kv.Value.IconName;
                    kv.Value.SetPracticeMode();
                    kv.Value.Reset();
                    stepList.Remove(step);
                }
            }
        }

        Util.CallMethod("ToolsCtrl", "CreateInstallElements", trans, string.Empty);
        Util.CallMethod("ToolsCtrl", "AnZhuangInit");

        Util.CallMethod("ToolsCtrl", "HideTip");
        Util.CallMethod("ToolsCtrl", "ShowTutorialBtn", new object[] { "AnZhuang" });

        foreach (KeyValuePair<int, Installation> kv in m_Data.InstallationColl)
        {
            // Every installation begins at once, so practice accepts any order, where the guided
            // mode begins one step at a time.
            kv.Value.Begin();
        }
        m_TargetControl.InstallationMode(null);
    }

    internal void NextSeparation()
    {
        // At the last step nothing happens and currentIndex stays where it is.
        if (currentIndex + 1 < sortedComps.Length)
        {
            sortedComps[currentIndex + 1].Begin();
            currentIndex++;
        }
    }

    internal bool NextSeparationPrac(int checkIndex)
    {
        // This reports whether checkIndex is the current step; currentIndex is not changed.
        if (currentIndex != checkIndex)
            return false;

        return true;
    }

    internal void NextInstallation()
    {
        if (currentIndex + 1 < sortedInstalls.Length)
        {
            sortedInstalls[currentIndex + 1].Begin();
            currentIndex++;
        }
    }

    internal bool NextInstallPrac(int checkIndex)
    {
        if (currentIndex != checkIndex)
            return false;

        return true;
    }

    internal Separation StartCurrentSep(string tName)
    {
        if (processType != ProcessType.ChaiJie)
            return null;

        Separation csep = null;
        foreach (var kv in m_Data.DisassemblyColl)
        {
            // The scan does not stop at the first hit, so if several entries share a ModelName the
            // last one enumerated wins.
            if (string.Equals(kv.Value.ModelName, tName))
            {
                csep = kv.Value;
            }
        }

        if (csep == null || !csep.CanControlled())
            return null;

        // This takes the first value returned by Lua's ToolsCtrl.GetSeparationPanel; the as cast
        // turns a non-Transform result into null.
        var panel = Util.CallMethod("ToolsCtrl", "GetSeparationPanel")[0] as Transform;

        m_UiToolArrow.StartWork(panel);

        return csep;
    }

    internal void ShowTargetInst(string tName)
    {
        if (processType != ProcessType.AnZhuang)
            return;

        string[] strs = tName.Split(',');//tName = "button,2",现在用逗号来拆分成两个字符串
        // A name without a comma makes strs[1] throw IndexOutOfRangeException, and a non-numeric
        // second part makes int.Parse throw FormatException.
        int step = int.Parse(strs[1]);//提取出2，改为int型

        foreach (var kv in m_Data.InstallationColl)
        {
            if (kv.Value.Step == step)
            {

                Installation installation = kv.Value;

                // This returns from the whole method, so no later entry with the same Step is
                // considered.
                if (!installation.CanControlled())
                    return;

                installation.ShowTarget();

                m_TargetControl.InstallationMode(installation);
            }
        }//拖拽安装目标的时候，实现原有目标的复现         
    }

    internal void StopCurrentSep()
    {
        if (processType != ProcessType.ChaiJie)
            return;
        m_UiToolArrow.StopWork();
    }

    internal void StopCurrentInst()
    {
        if (processType != ProcessType.AnZhuang)
            return;

        // The camera's selected installation is cleared before the arrow tool stops.
        m_TargetControl.InstallationMode(null);
        m_UiToolArrow.StopWork();
    }

    internal bool CanChaiXie()
    {
        Vector2 pos = m_TargetControl.GetCurrentInputPosition();
        // This is true only for points right of xMin and below yMax. With xMin 0 and yMax 300, a
        // point at (50, 200) passes and (50, 400) fails.
        return pos.x > xMin && pos.y < yMax;
    }

    public void SetSepContainer(Transform tr)
    {
        var rt = tr.GetComponent<RectTransform>();
        // Without a RectTransform, the bounds keep their previous values.
        if (rt != null)
        {
            // Scales from a 1280 reference height. For example, a height of 1920 gives rate 1.5.
            // With anchored.x 100, pivot.x 0.5 and width 200, xMin is (100 - 100) * 1.5 = 0; yMax is
            // the top edge, the same way.
            var rate = GameData.Instance.PortraitHight / 1280.0f;
            var pivot = rt.pivot;
            var anchored = rt.anchoredPosition;
            var rtSize = rt.sizeDelta;
            xMin = (anchored.x - pivot.x * rtSize.x) * rate;
            yMax = (anchored.y + rtSize.y - pivot.y * rtSize.y) * rate;
        }
    }
}
