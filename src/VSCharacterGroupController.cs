/// <summary>
/// An enemy pack that fights as one: every member's animator plays the pack's actions, and the
/// pack hands the fight back once.
/// </summary>
public class VSCharacterGroupController : VSCharacterController
{
}
