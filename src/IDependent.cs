/// <summary>
/// Requires implementers to provide one parameterless Initialization method with no result.
/// </summary>
public interface IDependent
{
    void Initialization();
}
