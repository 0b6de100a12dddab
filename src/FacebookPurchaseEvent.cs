/// <summary>
/// Declares an empty internal class with no members, data or behavior.
/// </summary>
internal class FacebookPurchaseEvent {
}
