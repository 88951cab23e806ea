using System;
using System.Collections.Generic;

using Facebook;

using UnityEngine;

using Json = MiniJSON.Json;

public static class GP8UtilitySocialNetworks
{
    #region Internal private variables
    private static UITexture textureFromFacebook = null;
    #endregion
    #region PUBLIC functions

    /// <summary>
    /// Open Social Logins.
    /// </summary>
    public static void SocialLogin()
    {
        // Login is only opened when the player is logged out, so repeated taps while logged in do
        // nothing. The permissions are one comma-separated string.
        if (!FB.IsLoggedIn)
        {
            FB.Login("email,publish_actions,public_profile,user_friends", FacebookLoginCallback);
        }
    }

    /// <summary>
    /// Open Social Logouts.
    /// </summary>
    public static void SocialLogout()
    {
        if (FB.IsLoggedIn)
        {
            // Logout does nothing when already logged out.
            FB.Logout();
        }
    }

    /// <summary>
    /// Open Social invites.
    /// </summary>
    /// <param name="dictionaryForFriendsInvite">Dictionary for friends invite.</param>
    public static void SocialInviteFriends(Dictionary<string, string> dictionaryForFriendsInvite)
    {
        //Check if already logged-in on Facebook
        if (FB.IsLoggedIn)
        {
            //Call App Request as Friend Selector
            CallAppRequestAsFriendSelector(dictionaryForFriendsInvite);
        }

        Debug.Log("SocialInviteFriends called");
    }

    /// <summary>
    /// Shares in any Social Network. (only if the user logged in it).
    /// </summary>
    /// <param name ="dictionaryForFacebookShare">Dictionary for facebook share.</param>
    public static void SocialShare(Dictionary<string, string> dictionaryForFacebookShare)
    {
        //Check if already logged-in on Facebook
        if (FB.IsLoggedIn)
        {
            //Call Feed Dialog
            CallFBFeed(dictionaryForFacebookShare);
        }

        Debug.Log("SocialShare called");
    }

    /// <summary>
    /// Applys the Social API call for any Social Network. (only if the user logged in it).
    /// </summary>
    /// <param name ="apiQuery">Social API query.</param>
    public static void SocialApiCallToGet(string apiQuery)
    {
        //Check if already logged-in on Facebook
        if (FB.IsLoggedIn)
        {
            //Call FB.API function with the given query
            //API Explorer - https://developers.facebook.com/tools/explorer
            //Graph API Reference - https://developers.facebook.com/docs/graph-api/reference
            CallFBAPI(apiQuery, HttpMethod.GET);
        }

        Debug.Log("API Query: " + apiQuery);
    }

    /// <summary>
    /// Gets SocialNetwork deep links only if app is running and tapped an notification link.
    /// </summary>
    public static void SocialDeepLink()
    {
        //Check if already logged-in on Facebook
        if (FB.IsLoggedIn)
        {
            //Check for any user deep link
            CallFBGetDeepLink();
        }
    }

    /// <summary>
    /// Social LOG Event Base Function.
    /// </summary>
    /// <param name="facebookLogEventName">Social LOG Event Name.</param>
    /// <param name="facebookLogParameterName">Social LOG Event Parameter Name.</param>
    /// <param name="facebookLogParameterValue">Social LOG Event Parameter Value.</param>
    /// <param name="playerLevel">Player level, logged as the event value.</param>
    public static void SocialLogEvent(string facebookLogEventName, string facebookLogParameterName, string facebookLogParameterValue, float playerLevel)
    {
        //Check if already logged-in on Facebook
        if (FB.IsLoggedIn)
        {
            //Call App Events
            CallAppEventLogEvent(facebookLogEventName, facebookLogParameterName, facebookLogParameterValue, playerLevel);
        }
    }
    #endregion
    #region Calls SDK Function

    /// <summary>
    /// Calls the App Request as friend invite selector.
    /// </summary>
    /// <param name="dictionaryForFriendsInvite">Dictionary for friends invite.</param>
    private static void CallAppRequestAsFriendSelector(Dictionary<string, string> dictionaryForFriendsInvite)
    {
        //List of Strings
        string facebookInviteTitle = dictionaryForFriendsInvite["FacebookInviteTitle"];
        // Every key read here must be in the dictionary, even with an empty value; a missing key
        // makes the indexer throw KeyNotFoundException before any request is made.
        string facebookInviteMessage = dictionaryForFriendsInvite["FacebookInviteMessage"];
        string facebookInviteFilters = dictionaryForFriendsInvite["FacebookInviteFilters"];
        string facebookInviteData = dictionaryForFriendsInvite["FacebookInviteData"];
        string facebookInviteExcludeIds = dictionaryForFriendsInvite["FacebookInviteExcludeIds"];
        string facebookInviteMaxFriends = dictionaryForFriendsInvite["FacebookInviteMaxFriends"];

        //Parse facebookInviteMaxFriends value to int
        int? facebookMaxRecipients = null;
        // An empty value leaves the recipient limit null. Any other value must be a whole number,
        // so "25" gives 25 and "abc" makes int.Parse throw FormatException.
        if (facebookInviteMaxFriends != string.Empty)
        {
            facebookMaxRecipients = int.Parse(facebookInviteMaxFriends);
        }

        //Split facebookInviteExcludeIds value by ','
        string[] facebookInviteExcludeIdsStringArray = facebookInviteExcludeIds == string.Empty ? null : facebookInviteExcludeIds.Split(',');

        //Pass filters data as List<object>
        List<object> filters = null;
        // If the JSON is not an array, the "as" cast gives null and the request goes out with no
        // filters.
        if (!string.IsNullOrEmpty(facebookInviteFilters))
        {
            filters = Facebook.MiniJSON.Json.Deserialize(facebookInviteFilters) as List<object>;
        }

        //FB.AppRequest
        FB.AppRequest(facebookInviteMessage, null, filters, facebookInviteExcludeIdsStringArray, facebookMaxRecipients, facebookInviteData, facebookInviteTitle, FacebookCallback);
    }

    /// <summary>
    /// Calls the Feed Dialog.
    /// </summary>
    /// <param name="dictionaryForFacebookFeed">Dictionary for facebook feed.</param>
    private static void CallFBFeed(Dictionary<string, string> dictionaryForFacebookFeed)
    {
        //List of Strings
        string facebookFeedToId = string.Empty;
        // These keys are required here as well, so a dictionary built for invites also works for
        // sharing.
        string facebookFeedLink = dictionaryForFacebookFeed["FacebookInviteMessage"];
        string facebookFeedLinkName = dictionaryForFacebookFeed["FacebookInviteFilters"];
        string facebookFeedLinkCaption = dictionaryForFacebookFeed["FacebookInviteData"];
        string facebookFeedLinkDescription = dictionaryForFacebookFeed["FacebookInviteExcludeIds"];
        string facebookFeedPicture = dictionaryForFacebookFeed["FacebookInviteMaxFriends"];
        string facebookFeedMediaSource = null;
        string facebookFeedActionName = null;
        string facebookFeedActionLink = null;
        string facebookFeedReference = null;
        bool shouldSendFeedProperties = false;
        Dictionary<string, string[]> dict = new Dictionary<string, string[]>();
        Dictionary<string, string[]> facebookFeedProperties = null;
        if (shouldSendFeedProperties)
        {
            facebookFeedProperties = dict;
        }

        //FB.Feed API
        FB.Feed(facebookFeedToId, facebookFeedLink, facebookFeedLinkName, facebookFeedLinkCaption, facebookFeedLinkDescription, facebookFeedPicture, facebookFeedMediaSource, facebookFeedActionName, facebookFeedActionLink, facebookFeedReference, facebookFeedProperties, FacebookCallback);
    }

    /// <summary>
    /// Calls Social API Fundamental Functions.
    /// </summary>
    private static void CallFBAPI(string apiQuery, HttpMethod method)
    {
        // No form data is sent with this request.
        FB.API(apiQuery, method, FacebookCallback, null);
    }

    /// <summary>
    /// Calls Social API Fundamental Functions.
    /// </summary>
    private static void CallFBGetDeepLink()
    {
        FB.GetDeepLink(FacebookCallback);
    }

    private static void CallAppEventLogEvent(string facebookLogEventName, string facebookLogParameterName, string facebookLogParameterValue, float playerLevel)
    {
        //string Dictionary
        var facebookLogParameterDictionary = new Dictionary<string, object>();
        // The event carries exactly one parameter. A null parameter name makes the dictionary
        // throw ArgumentNullException.
        facebookLogParameterDictionary[facebookLogParameterName] = facebookLogParameterValue;

        // The player level is sent as the event's numeric value, not as a parameter.
        FB.AppEvents.LogEvent(facebookLogEventName, playerLevel, facebookLogParameterDictionary);
    }
    #endregion
    #region Callbacks

    /// <summary>
    /// Facebooks Login callback.
    /// </summary>
    /// <param name="result">Facebook - FBResult.</param>
    private static void FacebookLoginCallback(FBResult result)
    {
        // The error is checked before the login state. A result with no error while the player is
        // still logged out is treated as a cancelled login.
        if (result.Error != null)
        {
            Debug.Log("Error Response:\n" + result.Error);
        }
        else if (!FB.IsLoggedIn)
        {
            Debug.Log("Login cancelled by Player");
        }
        else
        {
            Debug.Log("Login was successful!");
            FacebookLoginSuccess();
        }
    }

    /// <summary>
    /// Facebooks Callback.
    /// </summary>
    /// <param name="result">Facebook - FBResult.</param>
    public static void FacebookCallback(FBResult result)
    {
        // The order decides which branch runs. A result with both text and a texture only logs the
        // text.
        if (!string.IsNullOrEmpty(result.Error))
        {
            Debug.Log("Error Response:\n" + result.Error);
        }
        else if (!string.IsNullOrEmpty(result.Text))
        {
            Debug.Log("Success Response:\n" + result.Text);
        }
        else if (result.Texture != null)
        {
            // Shown only where a texture widget has been given to show it in.
            if (textureFromFacebook != null)
            {
                textureFromFacebook.mainTexture = result.Texture;
            }
            Debug.Log("Success Response: texture\n");
        }
        else
        {
            Debug.Log("Empty Response\n");
        }
    }
    #endregion
    #region After Social Login

    /// <summary>
    /// Facebooks login success Logs in the user.
    /// </summary>
    public static void FacebookLoginSuccess()
    {
        // This starts a chain: /me goes to GetUserInfo, then /me/friends goes to GetFriendList,
        // which registers the player. Login state is not checked here, so call this only after a
        // successful login.
        FB.API("/me", HttpMethod.GET, GetUserInfo);
    }

    /// <summary>
    /// Gets user info after Facebook login success.
    /// </summary>
    /// <param name="result">Result.</param>
    private static void GetUserInfo(FBResult result)
    {
        //Values for id fields
        var rootDictionary = Json.Deserialize(result.Text) as Dictionary<string, object>;
        // A failed request ends the chain here, before anything is saved.
        if (rootDictionary == null)
        {
            Debug.Log("Error Response:\n" + result.Error);
            return;
        }
        // Both fields are cast straight to string. A missing key stops the chain before anything
        // is saved.
        string id = (string)rootDictionary["id"];
        string name = (string)rootDictionary["name"];
        //Get only first name, to send the server
        string[] nameArray = name.Split(' ');
        // Only the first word is kept, so "Jane Doe" becomes "Jane". An empty name stays empty.
        name = nameArray[0];

        //Save detail of facebook's player to the prefs
        PlayerPrefs.SetString("FacebookId", id);
        // The id is saved before the friends request because GetFriendList reads it back from
        // PlayerPrefs instead of being passed it.
        PlayerPrefs.SetString("FacebookName", name);

        //Call FB.API to get the list of friends
        FB.API("/me/friends", HttpMethod.GET, GetFriendList);
    }

    /// <summary>
    /// Registers the player to the World
    /// 1. sends FB ID
    /// 2. sends list of FB FriendIds, list of FB Friend first name
    /// </summary>
    /// <param name="result">Result.</param>
    private static void GetFriendList(FBResult result)
    {
        // The two lists are built in step, so the id at position i matches the first name at
        // position i.
        string friendIdList = string.Empty;
        string friendNameList = string.Empty;

        var rootDictionary = Json.Deserialize(result.Text) as Dictionary<string, object>;
        // A failed request, or one with no "data" array, registers the player with no friends.
        object data = null;
        if (rootDictionary != null)
        {
            rootDictionary.TryGetValue("data", out data);
        }
        var dataListFriend = data as List<object> ?? new List<object>();

        // Each object in "data" must have "id" and "name".
        foreach (var dataObject in dataListFriend)
        {
            var dataDictionary = dataObject as Dictionary<string, object>;
            string nameFriend = dataDictionary["name"].ToString();

            //Get only first name, to send the server
            string[] nameFriendArray = nameFriend.Split(' ');
            nameFriend = nameFriendArray[0];

            //Create list
            friendIdList += dataDictionary["id"].ToString() + ",";					//friendIdList
            friendNameList += nameFriend + ",";
        }

        //Trim Ending Characters
        if (!string.IsNullOrEmpty(friendIdList))
        {
            // This removes the trailing separator, so "11,22," becomes "11,22". With no friends,
            // both lists stay empty strings.
            friendIdList = friendIdList.TrimEnd(',');
        }

        if (!string.IsNullOrEmpty(friendNameList))
        {
            friendNameList = friendNameList.TrimEnd(',');
        }

        // The id sent is the one saved in GetUserInfo, so registration depends on that step having
        // run first.
        SingletonBase<GP8SingletonSocialNetworksManager>.Instance.SocialUserRegister(PlayerPrefs.GetString("FacebookId"), friendIdList, friendNameList);
    }
    #endregion
}
