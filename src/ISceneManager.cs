/// <summary>
/// Requires implementers to expose one parameterless Initialization method, shaped like
/// IDependent's.
/// </summary>
public interface ISceneManager
{
    void Initialization();
}
