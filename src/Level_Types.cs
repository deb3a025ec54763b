/// <summary>
/// The campaign level, which decides the field mArenaController shows.
/// </summary>
public enum Level_Types
{
	Homefield, Snowy, Spacey, Fantasy, Spooky
};
