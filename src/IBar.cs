/// <summary>
/// A bar that shows a value out of a maximum; read by BarShakeController to shake it near the top.
/// </summary>
public interface IBar
{
    float CurrentValue { get; }
    float MaxValue { get; }
}
