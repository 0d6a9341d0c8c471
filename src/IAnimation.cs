/// <summary>
/// Two calls, to start and to stop an animation.
/// </summary>
public interface IAnimation
{
    void StartAnimation();
    void StopAnimation();
}
