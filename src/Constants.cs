/// <summary>
/// The race and menu state shared between scenes.
/// </summary>
public static class Constants
{
	public static string CURRENT_GAMESTATE = "Start";
	public static TrackNumber SELECTED_TRACK = TrackNumber.None;
	public static RaceModes SELECTED_RACE_MODE = RaceModes.ClassicMode;
	/// <summary>
	/// The race (0..TOTAL_TRACKS) that progression, rewards and ranks are read for.
	/// </summary>
	public static int CURRENT_TRACK = 0;
	/// <summary>
	/// The scene LoadingScene loads after SceneTransition.
	/// </summary>
	public static string NEXT_SCENE_TO_LOAD = string.Empty;
	public static bool APP_LAUNCHED = true;
	public static bool IS_RACE_FINISHED = false;

	public const int TOTAL_OPPONENTS = 4;
	/// <summary>
	/// The index of the last race.
	/// </summary>
	public const int TOTAL_TRACKS = 9;
	public const int CLASSIC_MODE_TOTAL_LAPS = 2;
	/// <summary>
	/// The throttle an AI ship takes when a wall is ahead: full brake.
	/// </summary>
	public const float AI_BREAK_VALUE = -1f;
}
