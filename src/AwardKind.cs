/// <summary>
/// Kinds of award: meat, extra life, indestructibility, VS power, or Lots.
/// </summary>
public enum AwardKind
{
	Meat,
	Extra_Life,
	Indestructibility,
	VS_Power,
	Lots
}
