/*
 * Holds the logged-in user's profile, friends and portrait. FacebookManager creates it with the
 * access token, fills it with SetMeInfo, calls SetFriendsInfo when the friend list was fetched,
 * and calls SetPortrait when the picture arrives. Both constructors start with UIManager's default
 * portrait, so CoreManager.Inst must already be set.
 */
namespace DralaTix.Core.facebookManager {
  using System.Collections.Generic;
  using UnityEngine;
  using BrainPacket.ValueTypes;
  using MyLib.ValueTypes;
  using DralaTix.Misc;

  public class Account {

    [Disabled] public ulong FacebookID;//ok
    [Disabled] public string Name;//ok
    public Date Birthday;//ok
    [Disabled] public bool IsMale;//ok
    [Disabled] public string Locale;//ok
    [Disabled] public string AccessToken;

    /// <summary>
    /// Stays null unless SetFriendsInfo runs, and HasPermisson_user_friends relies on that.
    /// </summary>
    public Dictionary<ulong, Friend> Friends;//ok
    [Disabled] public long TotalFBFriends;//ok

    [Disabled] public Sprite Portrait;//ok

    public Account(string accessToken) {
      AccessToken = accessToken;
      Portrait = CoreManager.Inst.UIMGR.Sprite_DefaultPortrait;
    }

    public Account(ulong id, string name, Date birthday, bool isMale, string accessToken) {
      FacebookID = id;
      Name = name;
      Birthday = birthday;
      IsMale = isMale;
      AccessToken = accessToken;

      Portrait = CoreManager.Inst.UIMGR.Sprite_DefaultPortrait;
    }

    #region heavy informative funcs
    /// <summary>
    /// Days since the birthday are divided by the mean year length and truncated: 7305 days gives
    /// 20.0004, so 20, and 7304 days gives 19.998, so 19.
    /// </summary>
    public int Age { get { return (int) ((System.DateTime.Today - Birthday.ToDateTime()).Days/365.2422f); } }
    public bool HasPermisson_user_friends { get { if(Friends == null) {return false;} return true;} }
    #endregion

    #region public controlling funcs
    public void SetMeInfo(ulong facebookID, string name, Date birthday, bool isMale, string locale) {
      FacebookID = facebookID;
      Name = name;
      Birthday = birthday;
      IsMale = isMale;
      Locale = locale;
    }

    public void SetFriendsInfo(List<Friend> friends, int totalFBFriends) {
      // Replaces any earlier dictionary; a duplicate friend ID makes Dictionary.Add throw
      // ArgumentException.
      Friends = new Dictionary<ulong, Friend>();
      foreach (var friend in friends) {
        Friends.Add(friend.ID, friend);
      }
      TotalFBFriends = totalFBFriends;
    }

    public void SetPortrait(Sprite portrait) {
      Portrait = portrait;
    }

    #endregion

    #region misc funcs
    public override string ToString() {
      return "FacebookID: "+FacebookID + "\nName: "+Name+ "\nBirthday: "+Birthday + "\nIsMale: "+IsMale;
    }

    public string WriteoutBirthdayString() {
      // Formats the birthday as "day. Month - year", so day 3, month 5, year 1990 gives "3. May -
      // 1990"; a month outside 1 to 12 throws.
      switch(Birthday.Month) {
        case 1: return Birthday.Day + ". January - " + Birthday.Year;
        case 2: return Birthday.Day + ". February - " + Birthday.Year;
        case 3: return Birthday.Day + ". March - " + Birthday.Year;
        case 4: return Birthday.Day + ". April - " + Birthday.Year;
        case 5: return Birthday.Day + ". May - " + Birthday.Year;
        case 6: return Birthday.Day + ". June - " + Birthday.Year;
        case 7: return Birthday.Day + ". July - " + Birthday.Year;
        case 8: return Birthday.Day + ". August - " + Birthday.Year;
        case 9: return Birthday.Day + ". September - " + Birthday.Year;
        case 10: return Birthday.Day + ". Oktober - " + Birthday.Year;
        case 11: return Birthday.Day + ". November - " + Birthday.Year;
        case 12: return Birthday.Day + ". December - " + Birthday.Year;
        default: throw new System.ArgumentException("No other Month");
      }
    }
    #endregion
  }


}
