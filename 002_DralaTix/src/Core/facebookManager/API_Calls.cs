/*
 * Parses the Graph API JSON text for the profile, the permission list and the friend list into
 * serializable objects, using MiniJSON's dictionaries and lists. The string constructors cast
 * directly and index required keys, so a missing key or a differently typed value throws.
 * FacebookManager calls them inside its response handlers, and the parameterless constructors give
 * the empty instances that its Logout stores.
 */
namespace DralaTix.Core.facebookManager {
  using System;
  using System.Collections.Generic;
  using Facebook.MiniJSON;
  using DralaTix.Misc;

  [Serializable]
  public class Json_API_Me {
    [Disabled] public string id;
    [Disabled] public string name;
    [Disabled] public string birthday; //MM/dd/yyyy
    [Disabled] public string gender;
    [Disabled] public string locale;

    public Json_API_Me() {}
    public Json_API_Me(string jsonString) {
      Dictionary<string, object> dict = (Dictionary<string, object>) Json.Deserialize(jsonString);

      // id and name are required and throw KeyNotFoundException when missing, while gender, locale
      // and birthday fall back to null.
      id = (string) dict["id"];
      name = (string) dict["name"];
      gender = dict.ContainsKey("gender") ? (string) dict["gender"] : null;
      locale = dict.ContainsKey("locale") ? (string) dict["locale"] : null;
      birthday = dict.ContainsKey("birthday") ? (string) dict["birthday"] : null;
    }

    public override string ToString() {
      return "id: "+id + "\nname: "+name + "\nbirthday: " + birthday + "\ngender: "+gender + "\nlocale: "+locale;
    }
  }

  [Serializable]
  public class Json_API_Me_Permissions {
    [Disabled] public bool public_profile;
    [Disabled] public bool user_friends;
    [Disabled] public bool user_birthday;

    public Json_API_Me_Permissions() {}
    public Json_API_Me_Permissions(string jsonString) {
      Dictionary<string, object> dict =(Dictionary<string, object>) Json.Deserialize(jsonString);
      List<object> parsedFBPermissions = (List<object>) dict["data"];

      HashSet<string> enabledFBPermissions = new HashSet<string>();
      // Only entries whose status is "granted" count: a data list with user_birthday granted and
      // user_friends declined gives user_birthday true and user_friends false.
      foreach (var permission in parsedFBPermissions) {
        var permDict = (Dictionary<string, object>) permission;
        if(permDict["status"].ToString() == "granted") {
          enabledFBPermissions.Add(permDict["permission"].ToString());
        }
      }

      public_profile = enabledFBPermissions.Contains("public_profile");
      user_friends = enabledFBPermissions.Contains("user_friends");
      user_birthday = enabledFBPermissions.Contains("user_birthday");

    }

    

    public override string ToString() {
      return "public_profile: " + public_profile.ToString() +
      "\nuser_friends: "+ user_friends.ToString() +
      "\nuser_birthday: "+ user_birthday.ToString();
    }
  }

  [Serializable]
  public class Json_API_Me_Friends {
    [Disabled] public int TotalFriendCount;
    /// <summary>
    /// Initialized here so both constructors start from an empty list, which the parsing
    /// constructor appends to.
    /// </summary>
    public List<BrainPacket.ValueTypes.Friend> FacebookFriends = new List<BrainPacket.ValueTypes.Friend>();

    public Json_API_Me_Friends() {}
    public Json_API_Me_Friends(string jsonString) {
      
      Dictionary<string, object> dict =(Dictionary<string, object>) Json.Deserialize(jsonString);
      List<object> parsedFriendsList =(List<object>) dict["data"];
      foreach (var friend in parsedFriendsList) {
        var friendDict = (Dictionary<string, object>) friend;
        FacebookFriends.Add(new BrainPacket.ValueTypes.Friend(
          (string) friendDict["name"],
          (string) friendDict["id"])
        );
      }

      Dictionary<string, object> summaryDict = (Dictionary<string, object>) dict["summary"];
      // The count is turned into text and parsed, so any numeric type MiniJSON produces works: a
      // total_count of 42 gives 42.
      TotalFriendCount = (int.Parse(summaryDict["total_count"].ToString()));
    }

    public override string ToString() {
      var strBuilder = new System.Text.StringBuilder();
      strBuilder.Append("TotalFriendCount: "+TotalFriendCount + "\n");
      foreach(var friend in FacebookFriends) {
        strBuilder.Append(friend.ToString()+"\n");
      }
      // Removes the newline after the last line; the header line guarantees there is one even when
      // the list is empty.
      strBuilder.Remove(strBuilder.Length-1, 1);
      return strBuilder.ToString();
    }
  }

}
