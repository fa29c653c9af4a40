using UnityEngine;

public class ProcessManager : MonoBehaviour {
    #region Public Variables

    // Static instance, other classes can access this script by this
    public static ProcessManager Instance { get; private set; }

    /// <summary>
    /// This is a public serialized field, so a value saved in the scene or prefab overrides this
    /// initializer.
    /// </summary>
    public ProcessType ProcessType = ProcessType.Base;

    #endregion

    #region Private Variables

    private Transform _hLDI;

    #endregion

    #region Public Methods

    /// <summary>
    /// Call this before any OnClick method or SetSepContainer, because until then _hLDI is null and
    /// they throw. transform.Find searches only direct children unless given a path, and returns
    /// null when "hLDI" is absent.
    /// </summary>
    public void Initialization() {
        // Get HLDI
        _hLDI = gameObject.transform.Find("hLDI");
    }

    /// <summary>
    /// 全屏模式
    /// </summary>
    public void OnClickHide() {
        if (ProcessType == ProcessType.Base) {
            // Ignore
            return;
        }

        foreach (Transform child in _hLDI) {
            // In ChaiJie only the child named "5" stays visible; in the other non-Base types every
            // child is hidden.
            if (ProcessType == ProcessType.ChaiJie && child.name == "5") {
                // Show Child
                child.gameObject.SetActive(true);
            }
            else {
                // Hide Child
                child.gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// 全部模式
    /// </summary>
    public void OnClickShowAll() {
        if (ProcessType == ProcessType.Base) {
            // Ignore
            return;
        }

        foreach (Transform child in _hLDI) {
            // Show Child
            child.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// 拆解模式
    /// </summary>
    public void OnClickChaiJie() {
        if (ProcessType == ProcessType.ChaiJie) {
            // Ignore
            return;
        }

        // This throws NullReferenceException if hLDI carries no HLDIController.
        var controller = _hLDI.gameObject.GetComponent<HLDIController>();
        controller.SetSepMode();
    }

    /// <summary>
    /// 拆解实训
    /// </summary>
    public void OnClickSeparationPrac() {
        if (ProcessType == ProcessType.AnZhuang) {
            // Ignore
            return;
        }

        ProcessType = ProcessType.AnZhuang;
        var controller = _hLDI.gameObject.GetComponent<HLDIController>();
        controller.SetSepPrac();
    }

    /// <summary>
    /// 装配模式
    /// </summary>
    public void OnClickAnZhuang() {
        if (ProcessType == ProcessType.AnZhuangLianXi) {
            // Ignore
            return;
        }

        var controller = _hLDI.gameObject.GetComponent<HLDIController>();
        controller.SetInstallMode();
    }

    /// <summary>
    /// 装配实训
    /// </summary>
    public void OnClickInstallPrac() {
        if (ProcessType == ProcessType.AnZhuangLianXi) {
            // Ignore
            return;
        }

        ProcessType = ProcessType.AnZhuangLianXi;
        var controller = _hLDI.gameObject.GetComponent<HLDIController>();
        controller.SetInstallPrac();
    }

    public void SetSepContainer(Transform tran) {
        var controller = _hLDI.gameObject.GetComponent<HLDIController>();
        controller.SepContainer = tran;
    }

    #endregion
}

/// <summary>
/// Lua turns numbers into these values by casting (see IntToEnum), and Unity saves the field as a
/// number. Reordering or inserting members therefore changes what existing numbers mean: Base is 0,
/// ChaiJie 1, AnZhuang 2, AnZhuangLianXi 3.
/// </summary>
public enum ProcessType {
    Base,
    ChaiJie,
    AnZhuang,
    AnZhuangLianXi
}
