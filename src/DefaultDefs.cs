/// <summary>
/// Holds constant defaults for a player's birth year, month and day.
/// </summary>
public class DefaultDefs
{
	public const int PLAYER_BIRTH_YEAR = 1980 ;
	public const int PLAYER_BIRTH_MONTH = 1 ;
	public const int PLAYER_BIRTH_DAY = 1 ;
}
