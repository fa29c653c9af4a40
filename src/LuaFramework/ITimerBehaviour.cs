/*
 * Declares the single parameterless TimerUpdate method that ITimerBehaviour implementers must
 * supply.
 */
namespace LuaFramework
{
    public interface ITimerBehaviour
    {
        void TimerUpdate();
    }
}
