/// <summary>
/// Registers the player's social identity with the game's server.
/// </summary>
public class GP8SingletonSocialNetworksManager : SingletonBase<GP8SingletonSocialNetworksManager>
{
	/// <summary>
	/// The player's Facebook id, with the friends' ids and first names as comma-separated lists in
	/// the same order.
	/// </summary>
	public void SocialUserRegister (string facebookId, string friendIdsCsv, string friendNamesCsv)
	{
		GameServer.RegisterSocialUser (facebookId, friendIdsCsv, friendNamesCsv);
	}
}
