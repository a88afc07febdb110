// The host/test side of the Facebook SDK stand-in (namespace Facebook.Unity): the signed-in user's profile and what the game asked of the SDK.
using System.Collections.Generic;

namespace Facebook.Unity
{
    public sealed class FacebookFriend
    {
        public FacebookFriend(string id, string name)
        {
            Id = id;
            Name = name;
        }

        public string Id { get; set; }

        public string Name { get; set; }
    }

    // The user FB logs in as; every field is answered by FB.API as the Graph API would.
    public sealed class FacebookProfile
    {
        public string Id { get; set; } = "";

        public string Name { get; set; } = "";

        // "MM/dd/yyyy"
        public string Birthday { get; set; } = "";

        // "male" or "female"
        public string Gender { get; set; } = "";

        public string Locale { get; set; } = "en_US";

        public string AccessToken { get; set; } = "";

        // Friends who also use the app (me/friends).
        public List<FacebookFriend> Friends { get; set; } = new List<FacebookFriend>();

        // Permissions the user refuses at login (e.g. "user_friends"); the others asked for are granted.
        public List<string> DeclinedPermissions { get; set; } = new List<string>();
    }

    public static class FacebookStandIn
    {
        internal static readonly List<string> appRequests = new List<string>();

        // The user a login signs in; null: login fails with an error. Cleared by StandIn.Reset.
        public static FacebookProfile Profile { get; set; }

        // Messages of FB.AppRequest, in order.
        public static IReadOnlyList<string> AppRequests
        {
            get { return appRequests; }
        }

        public static int LogOutCount { get; internal set; }
    }
}
