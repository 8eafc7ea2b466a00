/// <summary>
/// Hooks for flasks: duration, active toggle, per-frame step, switch, passive.
/// </summary>
public interface FlaskInterface
{
    float TimeDurationActive { get; }
    void active(bool active);
    void activeIterative();
    void changeFlask();
    void pasive();
}
