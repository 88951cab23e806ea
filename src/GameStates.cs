/// <summary>
/// The menu panels; Constants.CURRENT_GAMESTATE holds one of these names (or "Start" before the
/// first panel opens).
/// </summary>
public enum GameStates
{
	MainMenu,
	Menu_2,
	Garage,
	Upgrades,
	SelectMode,
	SelectRace,
	Settings,
	CarPaint,
	Store,
	Result
}
