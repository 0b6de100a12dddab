/// <summary>
/// What a store row sells.
/// </summary>
public enum BUY_ITEM
{
	MEAT,
	ADDITIONALLIFE,
	ADVERTISEMENT,
	DOUBLE_JUMP,
	IMMORTALITY,
	LEVEL,
	LIFE,
	MACHINE,
	POWER,
	SLOW_MONTION,
	TOUGH_SKIN,
	REBORN
}
