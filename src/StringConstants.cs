/// <summary>
/// Object names, tags and resource paths the scripts look things up by.
/// </summary>
public static class StringConstants
{
	public const string PREFIX_FOR_GAMEPLAY_CHECKPOINTS_NAME = "Checkpoint";
	public const string PREFIX_FOR_OPPONENTS_NAME = "Opponent";

	/// <summary>
	/// Tags match by exact, case-sensitive text, so these must equal the tags set on the objects.
	/// </summary>
	public const string TAG_FOR_USER_CAR_COLLIDER = "Player";
	public const string TAG_FOR_OPPONENT_CAR_COLLIDER = "Opponent";
	public const string TAG_FOR_LEFT_COLLIDER = "LeftCollider";
	public const string TAG_FOR_RIGHT_COLLIDER = "RightCollider";
	public const string TAG_FOR_FRONT_LEFT_COLLIDER = "FrontLeftCollider";
	public const string TAG_FOR_FRONT_RIGHT_COLLIDER = "FrontRightCollider";

	/// <summary>
	/// Ends in a slash, so appending a prefab name gives a Resources path.
	/// </summary>
	public const string RESOURCE_PATH_FOR_USER_CAR_PREFABS = "Prefabs/Cars/";
	public const string RESOURCE_PATH_FOR_AISHIPS_PREFABS = "Prefabs/AIShips/";
	/// <summary>
	/// Same text as the opponent prefix and tag, but kept separate.
	/// </summary>
	public const string RESOURCE_PATH_FOR_AISHIP = "Opponent";
}
