/// <summary>
/// Rarity of a player or item card, which decides its card colour.
/// </summary>
public enum Card_Rarity
{
	Common, Uncommon, Rare
};
