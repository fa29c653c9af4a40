/// <summary>
/// Why a connection ended: an error, or a dropped link.
/// </summary>
public enum DisType
{
    Exception,//异常
    Disconnect,//掉线
}
