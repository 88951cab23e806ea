/// <summary>
/// Index of a ship in the race's per-ship arrays: the player first, then the opponents by their
/// number.
/// </summary>
public enum ShipIndexes
{
	UserShip = 0,
	Opponent1 = 1,
	Opponent2 = 2,
	Opponent3 = 3,
	Opponent4 = 4
}
