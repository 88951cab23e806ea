/// <summary>
/// How an elimination race ended for the player; the name is shown as "You won!" or "You lost!".
/// </summary>
public enum RaceStatus
{
	won,
	lost
}
