/// <summary>
/// The kind of race being played: classic or elimination.
/// </summary>
public enum RaceModes
{
	ClassicMode,
	EliminationMode
}
