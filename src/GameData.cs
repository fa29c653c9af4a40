/*
 * Holds the parsed description of the current model: base info per part name, disassembly and
 * installation steps by step number, and shared DataInfo. LoadJson fills these from server JSON
 * and notifies Lua and the OnDownloadedModelJson listeners. StartBinding then walks the
 * instantiated model so each entry can find its Transform, records original local positions,
 * creates install placeholders and registers disassembly targets. DataClear runs on scene loads
 * once Init has hooked it, and it empties the per-model collections so the next LoadJson can add
 * its entries.
 */
using LitJson;
using System.Collections.Generic;
using UnityEngine;
using LuaFramework;

public class GameData
{
    /// <summary>
    /// Single instance created eagerly; the protected constructor keeps outside code from making
    /// another.
    /// </summary>
    private static readonly GameData _instance = new GameData();
    public static string CurrentKey;
    /// <summary>
    /// Maps a name to its keyword; filled by LoadListJson and searched by value in ListContain.
    /// </summary>
    private Dictionary<string, string> KeywordsColl = new Dictionary<string, string>();
    //基础数据
    public Dictionary<string, BaseInfo> BaseInfoColl = new Dictionary<string, BaseInfo>();
    //拆解数据
    public Dictionary<int, Separation> DisassemblyColl = new Dictionary<int, Separation>();
    //安装数据
    public Dictionary<int, Installation> InstallationColl = new Dictionary<int, Installation>();


    //json解析完成后调用
    private event System.Action OnDownloadedModelJsonHandler;
    /// <summary>
    /// Same remove-then-add pattern as the other events, so a handler is registered at most once.
    /// </summary>
    public event System.Action OnDownloadedModelJson
    {
        add
        {
            this.OnDownloadedModelJsonHandler -= value;
            this.OnDownloadedModelJsonHandler += value;
        }
        remove
        {
            this.OnDownloadedModelJsonHandler -= value;
        }
    }
    //通用信息
    public static DataInfo Data { get; private set; }

    protected GameData()
    {

    }

    public static GameData Instance
    {
        get
        {
            return _instance;
        }
    }

    /// <summary>
    /// Write-once: the setter only stores while the current value is 0, so the first nonzero
    /// assignment sticks. For example, setting 1920 and then 1080 keeps 1920, while assigning 0
    /// leaves it open.
    /// </summary>
    private int portraitHight=0;
    public int PortraitHight
    {
        get => portraitHight;
        set
        {
            if (portraitHight == 0)
            {
                portraitHight = value;
            }
        }
    }

    private int portraitWidth=0;
    public int PortraitWidth
    {
        get => portraitWidth;
        set
        {
            if (portraitWidth == 0)
            {
                portraitWidth = value;
            }
        }
    }
    #region 流程控制

    public void Init()
    {
        // Each call adds another subscription, so DataClear runs once per Init call on every scene
        // load.
        AsyncLoadScene.Instance.OnSceneLoaded += DataClear;
    }

    //过程一下载模型代码json
    public void LoadJson(string input)
    {
        // Expects a top-level "data" object holding the CtrlTargets, Disassembly and Install
        // arrays plus the DataInfo fields; a missing key or non-numeric Step throws here and the
        // later steps don't run.
        JsonData data = JsonMapper.ToObject(input);//总Json
        data = data["data"];

        //基础数据写入数据库
        for (int i = 0; i < data["CtrlTargets"].Count; i++)
        {
            Transmitter js = new Transmitter
            {
                info = data["CtrlTargets"][i]["Info"].ToString(),
                modelName = data["CtrlTargets"][i]["Name"].ToString()
            };
            BaseInfo temp = new BaseInfo(js);
            // Dictionary.Add throws on a repeated key, here and in the two step loops below, so
            // the collections must be empty (see DataClear) and names and steps unique.
            BaseInfoColl.Add(temp.ModelName, temp);
        }

        //拆解数据写入数据库
        for (int i = 0; i < data["Disassembly"].Count; i++)
        {
            Transmitter js = new Transmitter
            {
                step = int.Parse(data["Disassembly"][i]["Step"].ToString()),
                info = data["Disassembly"][i]["Info"].ToString(),
                modelName = data["Disassembly"][i]["ModelName"].ToString(),
                iconText = data["Disassembly"][i]["IconName"].ToString(),
                uiImageName= data["Disassembly"][i]["UiImageName"].ToString()
            };

            Separation temp = new Separation(js);
            DisassemblyColl.Add(temp.Step, temp);
        }

        //安装数据写入数据库
        for (int i = 0; i < data["Install"].Count; i++)
        {
            Transmitter js = new Transmitter
            {
                step = int.Parse(data["Install"][i]["Step"].ToString()),
                info = data["Install"][i]["Info"].ToString(),
                modelName = data["Install"][i]["ModelName"].ToString(),
                iconText = data["Install"][i]["IconName"].ToString(),
                uiImageName = data["Install"][i]["UiImageName"].ToString()
            };

            Installation temp = new Installation(js);
            InstallationColl.Add(temp.Step, temp);
        }
        //通用信息写入数据库
        Data = new DataInfo(data);
        // Lua receives the DataInfo before C# listeners are notified.
        Util.CallMethod("Game", "FromCSharpJson", Data);
        if (this.OnDownloadedModelJsonHandler != null) { this.OnDownloadedModelJsonHandler(); }
    }

    //过程二
    public void StartBinding(GameObject go)
    {
        //绑定模型数据
        this.BindModel<Dictionary<string, BaseInfo>, string, BaseInfo>(go, this.BaseInfoColl);
        // Each collection is bound separately, and each call walks the whole hierarchy again.
        this.BindModel<Dictionary<int, Separation>, int, Separation>(go, this.DisassemblyColl);
        this.BindModel<Dictionary<int, Installation>, int, Installation>(go, this.InstallationColl);

        //判定是都有待安装的管信息，如果有就新建给各个底座
        foreach (KeyValuePair<int, Installation> p in this.InstallationColl) {
            p.Value.CreateFake();
        }

        //创建拆解动画流程信息
        UITagUpdate tagUpdate = UITagUpdate.Instance;
        foreach (var di in this.DisassemblyColl)
        {
            // Every disassembly step's bound target is registered under ProcessType.ChaiJie, and
            // ProcessManager sorts once after all are added.
            tagUpdate.AddBind(di.Value.GetTarget(), ProcessType.ChaiJie);
        }
        ProcessManager.Instance.LocalSort();
    }

    /// <summary>
    /// 绑定逻辑数据
    /// </summary>
    private void BindModel<T, TY, TU>(GameObject go, T dic) where T : Dictionary<TY, TU> where TU : ControllerBase
    {
        // Declared null first so the lambda can call itself. It walks depth-first over every
        // descendant but not go itself, offering each child's name to every entry's SyncModel. The
        // cost is descendants × entries, so 200 transforms and 30 steps give 6000 calls.
        System.Action<Transform> recurFunc = null;
        recurFunc = ((Transform trPara) =>
        {
            foreach (Transform child in trPara)
            {
                foreach (KeyValuePair<TY, TU> pair in dic)
                {
                    pair.Value.SyncModel(child.name, child);
                }

                if (child.childCount != 0)
                {
                    recurFunc(child);
                }
            }
        });
        recurFunc(go.transform);
        //赋值tag位置
        foreach (KeyValuePair<TY, TU> pair in dic)
        {
            Transform target = pair.Value.GetTarget();
            // Only the first local position seen per Transform is stored, so a part bound by
            // several entries keeps its position from the first binding until DataClear.
            if (target != null && !this.TargetsOrigColl.ContainsKey(target))
                this.TargetsOrigColl.Add(target, target.localPosition);
        }
        Debug.Log("匹配完成");
    }

    public Dictionary<Transform, Vector3> TargetsOrigColl = new Dictionary<Transform, Vector3>();

    /// <summary>
    /// Names already present are skipped, so the first KeyWords for a name wins and later calls
    /// only add new names.
    /// </summary>
    public void LoadListJson(string data)
    {
        JsonData all = JsonMapper.ToObject(data);
        for (int i = 0; i < all["data"].Count; i++)
        {
            string name = all["data"][i]["Name"].ToString();
            string key = all["data"][i]["KeyWords"].ToString();
            if (!KeywordsColl.ContainsKey(name)) {
                KeywordsColl.Add(name,key);
            }
        }
    }
    public Transmitter[] GetDisassemblyTag()
    {
        // Info is not copied into these tags; only step, model, icon and image names are.
        List<Transmitter> tags = new List<Transmitter>();
        foreach (KeyValuePair<int, Separation> pair in this.DisassemblyColl)
        {
            Transmitter tag = new Transmitter
            {
                step = pair.Value.Step,
                modelName= pair.Value.ModelName,
                iconText = pair.Value.IconName,
                uiImageName= pair.Value.UiImageName
            };
            tags.Add(tag);
        }
        return tags.ToArray();
    }

    #endregion

    #region 逻辑处理  丢入子模块

    //数据匹配看当前识别物体
    internal bool ListContain(string str)
    {
        // Compares against keyword values, not names, with an ordinal case-sensitive match over
        // every entry.
        foreach (KeyValuePair<string,string> pair in this.KeywordsColl ) {
            if (string.Equals(str, pair.Value))
            {
                return true;
            }
        }
        return false;
    }

    #endregion

    #region 文字日志输出
    public static string GetNormalTextLog()
    {
        // Requires LoadJson to have run first, since Data is null before then.
        return GameData.Data.TitleInfo;
    }

    #endregion


    /// <summary>
    /// Clears per-model data and original positions; Data, KeywordsColl and the portrait sizes are
    /// kept.
    /// </summary>
    public void DataClear()
    {
        BaseInfoColl.Clear();
        DisassemblyColl.Clear();
        InstallationColl.Clear();
        TargetsOrigColl.Clear();
    }
}

/// <summary>
/// 控制器通用信息
/// </summary>
public class DataInfo
{
    public string TitleInfo { get; private set; }
    public string UiAbUrl { get; private set; }
    public string DisaVideo { get; private set; }
    public string InstallVideo { get; private set; }
    public string YuanLiVideo { get; private set; }

    public string ModelAbUrl { get; private set; }
    public int CameraLevel { get; private set; }

    public DataInfo(string title, 
        string uiAbUrl,
        string disV, 
        string insV, 
        string ylV, 
        string model)
    {
        this.TitleInfo = title;
        this.UiAbUrl = uiAbUrl;
        this.DisaVideo = disV;
        this.InstallVideo = insV;
        this.YuanLiVideo = ylV;
        this.ModelAbUrl = model;
    }

    /// <summary>
    /// Reads from the same "data" object LoadJson passes; the bundle URL comes from key "Aburl". An
    /// empty CameraLevel becomes 0, and other non-numeric text makes int.Parse throw. The
    /// string-based constructor above leaves CameraLevel at 0.
    /// </summary>
    public DataInfo(JsonData js) {

        TitleInfo = js["TitleInfo"].ToString();
        UiAbUrl = js["UiAbUrl"].ToString();
        DisaVideo = js["DisaVideo"].ToString();
        InstallVideo = js["InstallVideo"].ToString();
        YuanLiVideo = js["YuanLiVideo"].ToString();
        ModelAbUrl = js["Aburl"].ToString();
        string cameraLevel = js["CameraLevel"].ToString();
        CameraLevel = string.IsNullOrEmpty(cameraLevel) ? 0 : int.Parse(cameraLevel);
    }

}
