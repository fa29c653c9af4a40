/*
 * When the scene wakes, adds a fixed list of manager components to this object or to a named
 * child, runs Initialization on those exposing IDependent, and tells the Lua CtrlManager the
 * active scene name. Only after that does it ask DownLoadManager to load the model keyed by
 * GameData.CurrentKey, so managers exist before loading starts.
 */
using UnityEngine;
using LuaFramework;
using UnityEngine.SceneManagement;

/// <summary>
/// 场景初始化管理器，场景的其他初始化工作都从这里开始
/// 负责：
/// 1：场景数据的初始化
/// </summary>
public class ModelSceneManager : MonoBehaviour
{
    private void Awake()
    {
        Initialization();

        string key = GameData.CurrentKey;
        // A null or empty key skips loading; the scene is still initialized.
        if (!string.IsNullOrEmpty(key))
        {
            LoadModel(key);
        }
    }


    // 初始化各个管理器
    public void Initialization()
    {
        //初始化管理器
        ManagerType[] mtype = new[] 
        {
            new ManagerType(typeof(ProcessManager)),
            new ManagerType(typeof(UITagUpdate)),     //标签界面管理
            new ManagerType(typeof(UIToolFrame)),            
            new ManagerType(typeof(AvproVideoManager),"AvproViderPlayer") //解压视频过场动画播放
        };
        //都添加到当前场景
        InitComponent(mtype);
        LuaFramework.Util.CallMethod("CtrlManager", "SceneInit", new object[] { SceneManager.GetActiveScene().name });
        Debug.Log("场景数据初始化完毕");
    }
    /// <summary>
    /// 组件初始化：自动添加到父场景
    /// </summary>
    private void InitComponent(ManagerType[] components)
    {
        foreach (ManagerType item in components)
        {
            Component com;
            if (string.IsNullOrEmpty(item.SpeParentName))
            {
                com = this.gameObject.AddComponent(item.managerType);
            }
            else
            {
                // When the named child is not found, the error is logged and that manager is
                // skipped, with no fallback to this object.
                Transform tra = Utils.UtilsSearch.FindInChildName(this.transform, item.SpeParentName);
                if (tra != null)
                {
                    com = tra.gameObject.AddComponent(item.managerType);
                }
                else
                {
                    Debug.LogError("Can't find speParentName ：" + item.SpeParentName);
                    continue;
                }
            }
            // GetComponent looks across the whole game object, so it may return an earlier
            // IDependent on the same object rather than the one just added.
            IDependent dependent = com.GetComponent<IDependent>();
            if (dependent == null) continue;
            dependent.Initialization();
        }
    }
	
	/// <summary>
	/// 加载模型
	/// </summary>
	/// <param name="key"></param>
	private void LoadModel(string key)
	{
		DownLoadManager.Instance.Load(key);
	}
}



/// <summary>
/// 组件类型
/// </summary>
public struct ManagerType
{
	public System.Type managerType;
    public string SpeParentName;//存在特殊挂载点，特殊挂载点时需要自动寻找
    public ManagerType(System.Type type, string speParentName = null)
	{
		this.managerType = type; 
        // Empty strings become null, so only a real name selects a special mount point.
        if (string.IsNullOrEmpty(speParentName))
        {
            SpeParentName = null;
        }
        else
        {
            SpeParentName = speParentName;
        }
	}
}
