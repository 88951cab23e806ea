using UnityEngine;

/// <summary>
/// The game's leaderboards, through UnityEngine.Social.
/// </summary>
public static class GP8UtilityLeaderboardsAndAchievements
{
	/// <summary>
	/// Posts a race time shown as "mm:ss:ff" (ff in sixtieths of a second) as hundredths of a
	/// second.
	/// </summary>
	public static void PostTimeToLeaderboards (string timeText, string leaderboardId)
	{
		string[] parts = timeText.Split (':');
		long hundredths = (int.Parse (parts[0]) * 60 + int.Parse (parts[1])) * 100 + int.Parse (parts[2]) * 100 / 60;
		Social.ReportScore (hundredths, leaderboardId, success => Debug.Log ("Time posted: " + success));
	}

	public static void PostDataToLeaderboards (int position, string leaderboardId)
	{
		Social.ReportScore (position, leaderboardId, success => Debug.Log ("Position posted: " + success));
	}

	public static void LoadLeaderboardById (string leaderboardId)
	{
		Social.ShowLeaderboardUI (leaderboardId);
	}

	public static void LoadLeaderboards ()
	{
		Social.ShowLeaderboardUI ();
	}
}
