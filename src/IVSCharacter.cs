/// <summary>
/// A fighter of the VS scene as GameVSController drives it. Each action plays out and then hands
/// the fight back to the controller.
/// </summary>
public interface IVSCharacter
{
    void PrepareToFight();

    /// <summary>
    /// isFirstStrike: the opening hit of a round (the other side answers next) rather than the
    /// counter.
    /// </summary>
    void Attack(bool isCritic, bool isFirstStrike);

    void Death();

    void SetAnimationSpeed(float speed);
}
