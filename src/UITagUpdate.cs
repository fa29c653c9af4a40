/*
 * Keeps UI labels on screen over the world objects they describe. Each binding in BindBaseColl
 * pairs a RectTransform with a world Transform under one name key; the two halves arrive through
 * AddBind in either order, and the binding is complete once both are set. While work is on,
 * LateUpdate moves every complete, active UI object to its object's screen point, then pushes
 * apart visible tags whose text boxes crowd each other, then re-aims each tag's connecting line.
 * BindTag layout calls rely on AddBinderElement having supplied that tag's text and line
 * transforms first, and tags after the tenth start hidden until RefreshTags or ResetClosedList
 * releases them.
 */
using System.Collections.Generic;
using UnityEngine;

public class UITagUpdate : MonoBehaviour
{
    static UITagUpdate instance;
    /// <summary>
    /// Caches the first UITagUpdate found in the scene; the check also repeats the search after the
    /// cached component is destroyed, and yields null when none exists.
    /// </summary>
    public static UITagUpdate Instance
    {
        get
        {
            if (!instance)//如果没有找到 则在scene中找
            {
                instance = GameObject.FindObjectOfType<UITagUpdate>();
            }
            return instance;
        }
    }
    //列表 对象集合
    Dictionary<string, BindObjectBase> BindBaseColl = new Dictionary<string, BindObjectBase>();
    //摄像机
    Camera mainCam;
    //每个标签的间隔
    float perTagHeight = 50f;
    //每个标签的宽度
    float perwidth = 90f;
    //是否启动
    bool work;
    //左侧UI个数统计
    int leftCount = 0;
    //右侧UI个数统计
    int rightCount = 0;

    int currentTimes = 1;

    /// <summary>
    /// Every BindTag created on the UI side of AddBind, in creation order; the overlap pass and the
    /// ten-visible limit work from this list.
    /// </summary>
    List<BindTag> TagsList = new List<BindTag>();

    /// <summary>
    /// Scratch list rebuilt each frame from TagsList with only the tags whose IsHide is false.
    /// </summary>
    List<BindTag> TempList = new List<BindTag>();

    /// <summary>
    /// Hidden tags waiting to be shown, oldest first; RefreshTags releases from the front.
    /// </summary>
    List<BindTag> ClosedList = new List<BindTag>();

    /// <summary>
    /// Caches Camera.main once; LateUpdate projects world positions through this camera.
    /// </summary>
    void Start()
    {
        mainCam = Camera.main;
    }
    private void LateUpdate()
    {
        // Nothing moves until StartWork; bindings can still be added while stopped.
        if (!work) return;

        foreach (var item in BindBaseColl)//image同步
        {
            // Half-bound or uninstalled bindings are skipped, since IsComplete is false for them.
            if (item.Value.IsComplete == false) continue;
            if(item.Value.UiObject.gameObject.activeInHierarchy == false) continue;
            var worldTrans = item.Value.WorldObject;
            var uiTrans = item.Value.UiObject;
            // Projects the world position to pixel coordinates and uses them directly as the UI
            // position.
            var uiPos = RectTransformUtility.WorldToScreenPoint(mainCam, worldTrans.position);
            uiTrans.position = uiPos;
            // Restores each tag's text boxes to their original local positions, so last frame's
            // overlap shifts never pile up.
            item.Value.Reset();
        }
        TempList.Clear();
        for (int i = 0; i < TagsList.Count; i++)
        {
            if (TagsList[i].IsHide)
            {
                continue;
            }
            TempList.Add(TagsList[i]);
        }
        // Each pass takes the last remaining visible tag, compares it with every tag before it and
        // then removes it, so each pair is checked once per frame, using positions already shifted
        // earlier in this frame.
        for (int i = TempList.Count - 1; i >= 0; i--)//标签同步
        {
            // Counts how many earlier tags crowd the current one; it restarts at 1 for every pass.
            int currentTimes = 1;
            for (int j = TempList.Count - 1; j > 0; j--)//从后向前
            {
                // Crowding means the shown text boxes are under perwidth / 1.5 = 60 units apart;
                // only the earlier tag of the pair is moved.
                if (TempList[i].Compare(TempList[j - 1]) < perwidth / 1.5f)
                {
                    BindTag currentTag = TempList[j - 1];
                    // Left-side tags are pushed left (-1) and right-side tags right (+1).
                    int CurrentLeft = currentTag.TagDirection == 0 ? -1 : 1;
                    // Odd counts shift sideways by 90 and down by (n-1)/2*50; even counts shift
                    // only down by n/2*50. For three crowding tags: first (±90, 0), second (0,
                    // -50), third (±90, -50).
                    if (currentTimes % 2 == 0)
                    {
                        RectTransform FontTrans = currentTag.CurrentTexTransform();
                        FontTrans.localPosition -= new Vector3(0, perTagHeight * (currentTimes - (currentTimes % 2)) / 2);
                    }
                    else
                    {
                        RectTransform FontTrans = currentTag.CurrentTexTransform();
                        FontTrans.localPosition += new Vector3(perwidth * CurrentLeft, -(currentTimes - currentTimes % 2f) / 2 * perTagHeight);
                    }
                    currentTimes++;
                }
            }
            // i is always the last index here, so the removal shrinks the list for the next pass.
            TempList.RemoveAt(i);
        }

        // Runs last so each line is aimed using this frame's moved positions.
        foreach (var item in BindBaseColl)//线同步
        {
            if (item.Value.IsComplete == false) continue;
            if (item.Value.UiObject.gameObject.activeInHierarchy == false) continue;
            item.Value.LookAt();
        }
    }

    //由另外一个类调用 收集工具提供的Tran 然后绑定
    public void AddBind(RectTransform uiTr, ProcessType pt)
    {
        if (uiTr == null) { Debug.Log("UITransform isNull"); return; }

        // Keys by the UI object's name; a world object with a different name can join through the
        // speName argument of the world-side AddBind.
        string key = uiTr.name;
        // Base bindings become BindNormalTag with no text or lines; any other process type becomes
        // a BindTag.
        if (pt == ProcessType.Base)
        {
            if (BindBaseColl.ContainsKey(key))
            {
                // Ignored when the binding is already complete, so the first UI object bound under
                // a name is kept.
                BindBaseColl[key].AddRequirement(uiTr, pt);
            }
            else
            {
                var bindNormal = new BindNormalTag(uiTr, null);
                BindBaseColl.Add(key, bindNormal);
            }
        }
        else
        {
            if (BindBaseColl.ContainsKey(key))
            {
                BindBaseColl[key].AddRequirement(uiTr, pt);
            }
            else
            {
                // Neither constructor records pt, so ProcessType stays Base until an
                // AddRequirement call on this binding assigns it.
                var bindTag = new BindTag(uiTr, null);
                BindBaseColl.Add(key, bindTag);
                if (!TagsList.Contains(bindTag))
                {
                    TagsList.Add(bindTag);
                    // Count already includes the new tag, so from the eleventh tag on, new tags start
                    // hidden and wait in ClosedList for RefreshTags.
                    if (TagsList.Count > 10)
                    {
                        bindTag.IsHide = true;
                        ClosedList.Add(bindTag);
                    }
                }
            }
        }
    }

    public void AddBind(Transform worldTr, ProcessType pt, string speName = null)
    {
        if (worldTr == null) { Debug.Log("worldTr isNull"); return; }
        string key;
        // speName lets a world object join a binding registered under a different UI name.
        if (speName != null)
        {
            key = speName;
        }
        else
        {
            key = worldTr.name;
        }
        // Existing bindings are updated through AddRequirement rather than replaced.
        if (BindBaseColl.TryGetValue(key, out BindObjectBase value))
        {
            value.AddRequirement(worldTr, pt);
        }
        else
        {
            if (pt == ProcessType.Base)
            {
                var bindNormal = new BindNormalTag(null, worldTr);
                BindBaseColl.Add(key, bindNormal);
            }
            else
            {
                // Tags created from the world side are never put into TagsList, so they take no
                // part in the overlap pass or the ten-tag limit.
                var bindNormal = new BindTag(null, worldTr);
                BindBaseColl.Add(key, bindNormal);
            }
        }
    }

    public void RemoveBind(RectTransform uiTr)
    {
        // Drops only the dictionary entry; a BindTag stays in TagsList and ClosedList, and its UI
        // object keeps its current active state.
        string key = uiTr.name;
        if (BindBaseColl.ContainsKey(key))
        {
            BindBaseColl.Remove(key);
        }

    }

    public void RemoveBind(Transform worldTr)
    {
        // Keyed by the world object's name, so bindings added with speName are not found here.
        string key = worldTr.name;
        if (BindBaseColl.ContainsKey(key))
        {
            BindBaseColl.Remove(key);
        }
    }

    /// <summary>
    /// Keeps the binding in the dictionary but clears IsComplete, so LateUpdate skips it until a
    /// new AddRequirement completes it again.
    /// </summary>
    public void Uninstall(Transform worldTr)
    {
        string key = worldTr.name;
        if (BindBaseColl.ContainsKey(key))
        {
            BindBaseColl[key].Uninstall();
        }
    }

    /// <summary>
    /// Shows one queued tag per call, oldest first; with 13 tags, three calls reveal the 11th, 12th
    /// and 13th in turn.
    /// </summary>
    internal void RefreshTags()
    {
        if (ClosedList.Count > 0)
        {
            BindTag bt = ClosedList[0]; // 从关闭队列中获取第一个被关闭的标签
            bt.IsHide = false; // 将其重新打开
            ClosedList.RemoveAt(0);
        }
    }

    /// <summary>
    /// Rebuilds the queue from TagsList order: indices 0 to 9 are shown, 10 and up are hidden and
    /// queued, whatever their state before.
    /// </summary>
    internal void ResetClosedList()
    {
        ClosedList.Clear();
        for (int i = 0; i < TagsList.Count; i++)
        {
            TagsList[i].IsHide = i < 10 ? false : true;
            if (i > 9) ClosedList.Add(TagsList[i]);
        }
    }

    //切换模式 显示的文字重置
    internal void CurrentType(ProcessType pt)
    {
        foreach (var item in BindBaseColl)
        {
            // Bindings of other process types are deactivated through Hide, which leaves a tag's
            // IsHide flag untouched.
            if (item.Value.ProcessType != pt)
                item.Value.Hide();
            else
            {
                // Matching Base bindings are left as they are; matching tags are shown unless
                // IsHide still holds them back.
                if (pt != ProcessType.Base)
                {
                    BindTag curTagOj = item.Value as BindTag;
                    if (curTagOj == null) continue;
                    if (curTagOj.IsHide) continue;
                    curTagOj.Show();
                }
            }
        }
    }

    //绑定元素
    public void AddBinderElement(RectTransform uiTr, BindElementTransmitter bet)
    {
        // Looks up the binding by the UI object's name; Base bindings and unknown names are
        // ignored.
        if (BindBaseColl.TryGetValue(uiTr.name, out BindObjectBase value))
        {
            var curValue = value as BindTag;
            if (curValue != null)
            {
                // AddBinderElement picks the side at random, so the counters record the outcome
                // for BalanceTagsDirection.
                curValue.AddBinderElement(bet);
                //统计
                if (curValue.TagDirection == 0)
                {
                    leftCount++;
                }
                else
                {
                    rightCount++;
                }
            }
        }
    }

    //数量均衡
    public void BalanceTagsDirection()
    {
        // Integer division truncates toward zero: 7 left and 2 right give 2, moving two tags to
        // reach 5 and 4; 2 left and 7 right give -2, moving two the other way.
        int moveCount = (leftCount - rightCount) / 2;//左侧应该移动到右侧的数量

        // fromDirection is the side to take from (0 left, 1 right).
        int fromDirection = moveCount < 0 ? 1 : 0;
        bool toLeft = moveCount < 0 ? true : false;
        // Each round rescans the dictionary from the start and flips the first tag still on the
        // source side; once flipped it no longer matches, so the next round finds another.
        for (int i = 0; i < Mathf.Abs(moveCount); i++)
        {
            foreach (var item in BindBaseColl)
            {
                var curValue = item.Value as BindTag;
                if (curValue != null)
                {
                    if (curValue.TagDirection == fromDirection)
                    {
                        curValue.SetDirection(toLeft);
                        break;
                    }
                }
            }
        }
        // Counters restart so the next batch of AddBinderElement calls is balanced on its own.
        leftCount = rightCount = 0;
    }

    /// <summary>
    /// Only gates LateUpdate; bindings are kept across StopWork.
    /// </summary>
    public void StartWork()
    {
        work = true;
    }

    public void StopWork()
    {
        work = false;
    }

}

/// <summary>
/// Pairs a UI RectTransform with a world Transform; IsComplete is set once both are present, and
/// LateUpdate checks it before touching either.
/// </summary>
public abstract class BindObjectBase
{
    protected ProcessType processType;
    public bool IsComplete { get; protected set; }
    public RectTransform UiObject { get; protected set; }
    public Transform WorldObject { get; protected set; }
    public ProcessType ProcessType { get { return processType; } }
    public virtual void AddRequirement(RectTransform uiTr, ProcessType pt)
    {
        // Once complete, later UI transforms are ignored.
        if (IsComplete) return;
        processType = pt;
        UiObject = uiTr;
        if (UiObject != null && WorldObject != null)
        {
            IsComplete = true;
        }
    }

    /// <summary>
    /// A new world object replaces the old one even on a complete binding; only repeating the same
    /// object on a complete binding is a no-op.
    /// </summary>
    public virtual void AddRequirement(Transform worldTr, ProcessType pt)
    {
        if (worldTr == WorldObject && IsComplete) return;//解决车组装好 External为空的问题
        processType = pt;
        WorldObject = worldTr;
        if (UiObject != null && WorldObject != null)
        {
            IsComplete = true;
        }
    }

    /// <summary>
    /// No-ops here; BindNormalTag keeps them, so it only follows its world object.
    /// </summary>
    public virtual void Reset() { }

    public virtual void LookAt() { }

    public virtual void Hide()
    {
        UiObject.gameObject.SetActive(false);
    }

    public virtual void Show()
    {
        UiObject.gameObject.SetActive(true);
    }

    /// <summary>
    /// Clearing IsComplete makes LateUpdate skip the binding and lets both AddRequirement overloads
    /// fill it again.
    /// </summary>
    public virtual void Uninstall()
    {
        UiObject.gameObject.SetActive(false);
        IsComplete = false;
    }
}

/// <summary>
/// A binding with left and right text boxes, only one side shown at a time, each joined to its
/// anchor by a line that LookAt stretches and rotates every frame.
/// </summary>
public class BindTag : BindObjectBase
{
    private enum CurrentDirection
    {
        Left,
        Right
    }
    //文字的准确位置
    Vector3 oriPosLeft;
    //文字的准确位置
    Vector3 oriPosRight;
    //静态的点 即tag末端锚点
    RectTransform staticLineLeft;
    RectTransform staticLineRight;
    //线段
    RectTransform staticLine;

    /// <summary>
    /// Set to 1280 / GameData.Instance.PortraitHight and multiplied into the line width; for a
    /// height of 640 it is 2, so a 100-unit gap draws a 200-wide line.
    /// </summary>
    float scaleFac;
    /// <summary>
    /// Defaults to Right, so TagDirection is 1 until AddBinderElement picks a side.
    /// </summary>
    CurrentDirection currentDirection = CurrentDirection.Right;
    //标签左侧文本框
    public RectTransform TextObjectLeft { get; private set; }
    //标签右侧文本框
    public RectTransform TextObjectRight { get; private set; }
    //连接左侧的线和点
    public RectTransform LineDynamicLeft { get; private set; }
    //连接右侧的线和点
    public RectTransform LineDynamicRight { get; private set; }
    //真实标签方向 左侧或者右侧
    public int TagDirection
    {
        get
        {
            if (currentDirection == CurrentDirection.Left) return 0;
            return 1;
        }
    }
    bool isHide;
    public bool IsHide
    {
        get { return isHide; }
        // Always calls Hide or Show, even when the value is unchanged, so assigning it re-applies
        // the active state.
        set
        {
            isHide = value;
            if (value)
            {
                Hide();
            }
            else
            {
                Show();
            }
        }
    }
    public BindTag(RectTransform uiTr, Transform worldTr)
    {
        UiObject = uiTr;
        WorldObject = worldTr;
        scaleFac = 1280f / GameData.Instance.PortraitHight;
        if (UiObject != null && WorldObject != null)
        {
            IsComplete = true;
        }
    }

    /// <summary>
    /// Distance between the two tags' currently shown text boxes, in world position units.
    /// </summary>
    public float Compare(BindTag bt)
    {
        RectTransform textA;
        RectTransform textB;
        textB = bt.currentDirection == CurrentDirection.Left ? bt.TextObjectLeft : bt.TextObjectRight;
        textA = currentDirection == CurrentDirection.Left ? TextObjectLeft : TextObjectRight;
        return Vector3.Distance(textB.position, textA.position);
    }

    public RectTransform CurrentTexTransform()
    {
        return currentDirection == CurrentDirection.Left ? TextObjectLeft : TextObjectRight;
    }
    public override void AddRequirement(RectTransform uiTr, ProcessType pt)
    {
        if (IsComplete) return;
        processType = pt;
        UiObject = uiTr;
        if (UiObject != null && WorldObject != null)
        {
            IsComplete = true;
        }
    }

    /// <summary>
    /// Restores the local positions captured in AddBinderElement.
    /// </summary>
    public override void Reset()
    {
        TextObjectLeft.localPosition = oriPosLeft;
        TextObjectRight.localPosition = oriPosRight;
    }

    public override void LookAt()
    {
        float Angle;        //旋转的角度
        Vector3 dir;        //方向
        RectTransform line;
        if (currentDirection == CurrentDirection.Right)
        {
            dir = staticLineRight.position - LineDynamicRight.position;
            // Vector2.Angle is unsigned, 0 to 180, and the Vector2 conversion drops dir's z.
            Angle = Vector2.Angle(Vector2.right, dir);
            line = LineDynamicRight;
        }
        else
        {
            dir = staticLineLeft.position - LineDynamicLeft.position;
            Angle = Vector2.Angle(Vector2.right, dir);
            line = LineDynamicLeft;
        }
        // Directions below the horizontal become 360 minus the angle, giving a full turn: dir (1,
        // -1) gives 45, then 315.
        if (Vector2.Dot(dir, Vector2.up) < 0)
        {
            Angle = 360 - Angle;
        }
        // Height stays 1; the width is the full 3D distance times scaleFac.
        line.sizeDelta = new Vector2(dir.magnitude * scaleFac, 1);    //改变长度

        line.localRotation = Quaternion.Euler(new Vector3(0, 0, Angle)); //overlay不会有影响
    }

    /// <summary>
    /// Only the parent GameObject of the chosen side's text box stays active; Compare and LookAt
    /// follow the same currentDirection.
    /// </summary>
    public void SetDirection(bool isLeft)
    {
        currentDirection = isLeft ? CurrentDirection.Left : CurrentDirection.Right;

        if (isLeft)
        {
            TextObjectRight.parent.gameObject.SetActive(false);
            TextObjectLeft.parent.gameObject.SetActive(true);
        }
        else
        {
            TextObjectRight.parent.gameObject.SetActive(true);
            TextObjectLeft.parent.gameObject.SetActive(false);
        }
    }

    //传进来的参数
    public void AddBinderElement(BindElementTransmitter bet)
    {
        LineDynamicLeft = bet.LineDynamicLeft;
        LineDynamicRight = bet.LineDynamicRight;
        TextObjectLeft = bet.TextObjectLeft;
        TextObjectRight = bet.TextObjectRight;
        staticLineLeft = bet.StaticLineLeft;
        staticLineRight = bet.StaticLineRight;

        // Original positions are taken here so Reset can undo the layout pass's per-frame shifts.
        oriPosLeft = TextObjectLeft.localPosition;
        oriPosRight = TextObjectRight.localPosition;

        // Random.Range with int bounds excludes the maximum, giving 0 or 1: 0 puts the tag on the
        // right, 1 on the left.
        int value = Random.Range(0, 2);
        bool isLeft = value == 0 ? false : true;
        SetDirection(isLeft);

    }

    /// <summary>
    /// Setting IsHide after the base call marks the tag hidden, so CurrentType will not show it
    /// until that flag is cleared again.
    /// </summary>
    public override void Uninstall()
    {
        base.Uninstall();
        IsHide = true;
    }
}

/// <summary>
/// Plain binding that only keeps its UI object on the world object's screen point, with no text
/// layout or line.
/// </summary>
public class BindNormalTag : BindObjectBase
{
    public BindNormalTag(RectTransform uiTr, Transform worldTr)
    {
        UiObject = uiTr;
        WorldObject = worldTr;
        if (UiObject != null && WorldObject != null)
        {
            IsComplete = true;
        }
    }
    public override void AddRequirement(RectTransform uiTr, ProcessType pt)
    {
        if (IsComplete) return;
        processType = pt;
        UiObject = uiTr;
        if (UiObject != null && WorldObject != null)
        {
            IsComplete = true;
        }
    }
}
