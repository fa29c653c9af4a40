/// <summary>
/// 本地文件的结构
/// </summary>
[System.Serializable]
public class LocalDataInfo
{
    /// <summary>
    /// Read from the Resources asset Data/LocalData by VersionCheck and compared as an exact string
    /// with the server version.
    /// </summary>
    public string Version;
}

[System.Serializable]
public class ServerDataInfo
{
    [System.Serializable]
    public class ServerData {
        public string AndroidApkUrl;
        public string AndroidClientVersion;
        public string IosPackageUrl;
        public string IosClientVersion;
    }
    public int code;
    public ServerData data;
}
