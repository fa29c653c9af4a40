/// <summary>
/// Mode an entry belongs to. CurrentType shows only entries of the active mode.
/// </summary>
public enum ProcessType
{
    Base,//基础
    ChaiJie,//拆解
    AnZhuang,//安装
    AnZhuangLianXi,//安装练习
}
