using UnityEngine;

public static class ResourceUtility
{
	public static Object GetObjectFromResources (string path)
	{
		return Resources.Load (path);
	}

	/// <summary>
	/// The race being played, numbered from 1 as the leaderboards count them.
	/// </summary>
	public static int GetSelectedTrackNumberForLeaderboards ()
	{
		return Constants.CURRENT_TRACK + 1;
	}
}
