// Stand-in for the game's own server (not rebuilt): keeps each social registration it was sent.
using System.Collections.Generic;

public static class GameServer
{
    /// <summary>
    /// The registrations received: the player's id, the friends' ids and first names (CSV).
    /// </summary>
    public static readonly List<string[]> registrations = new List<string[]>();

    public static void RegisterSocialUser(string facebookId, string friendIds, string friendNames)
    {
        registrations.Add(new[] { facebookId, friendIds, friendNames });
    }

    public static void Reset()
    {
        registrations.Clear();
    }
}
