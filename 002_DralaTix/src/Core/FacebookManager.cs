/*
 * Logs the user in with Facebook and builds an Account from the Graph API responses. API_Login
 * requests birthday and friends permissions, then reads the me/permissions response and rejects
 * the login unless user_birthday is granted. Coro_OnLoginSuccess_SetAccountInfo then fetches the
 * profile, plus the friend list when user_friends is granted, and reports through
 * callback_onLogin. Each response goes through CoreMGR.StartThreadSafeFunction before it touches
 * state. Failures reached while logged in end in API_delete_me_permissions_Logout, whose Logout
 * clears the parsed data and Account.
 */
namespace DralaTix.Core {
  using System.Collections;
  using System.Collections.Generic;
  using System.Text;
  using System;
  using UnityEngine;
  using BrainPacket.ValueTypes;
  using DralaTix.Misc;
  using DralaTix.Core.facebookManager;
  using MyLib.ValueTypes;

  public class FacebookManager : MonoBehaviour {
    // CONTROLLERS
    public CoreManager CoreMGR;

    // DATA
    public Account Account;

    //USINGS
    public Sprite Sprite_DefaultPortrait;

    // API Declarations http://developers.facebook.com/docs/graph-api/reference/user/ & http://developers.facebook.com/docs/facebook-login/permissions/v2.2
    public Json_API_Me Json_API_Me;//ok    //  public_profile + user_birthday
    public Json_API_Me_Permissions Json_API_Me_Permissions;//ok //  public_profile
    public Json_API_Me_Friends Json_API_Me_Friends;//ok    //  user_friends (friends that use the app)

    #region init & login & logout

    /// <summary>
    /// Starts with no Account, so CoreManager.IsOnline stays false until a login assigns one.
    /// </summary>
    private void Awake() {
      Account = null;
    }

    /// <summary>
    /// callback_onInit is deferred through StartThreadSafeFunction, so it runs in a CoreManager
    /// coroutine rather than inside the init callback.
    /// </summary>
    public void API_Init(Action callback_onInit) { MyDebug.Log("Calling FB.Init()");
      FB.Init(
        delegate() {
          CoreMGR.StartThreadSafeFunction(delegate() {
            MyDebug.Log("FB.IsInitialized" + FB.IsInitialized.ToString());
            callback_onInit.Invoke();
          });
        }
      );
    }

    public void API_Login(Action<bool, string> callback_onLogin) { // USER_BIRTHDAY AND USER_FRIENDS ARE NECCESSARY
      FB.LogInWithReadPermissions("user_birthday,user_friends", delegate (FBResult result) {
        // Text and Error are copied out before the hand-off, so the deferred delegate works only
        // with these values.
        string raw = result.Text;
        string error = result.Error;

        CoreMGR.StartThreadSafeFunction(delegate() {
          if (!string.IsNullOrEmpty(error)) {
            MyDebug.LogError("FB ERROR: "+error);

            if(FB.IsLoggedIn) {
              API_delete_me_permissions_Logout();
            }
            callback_onLogin.Invoke(false, "Unknown Error");
          } else {

            // An empty error while not logged in ends in failure with an empty message.
            if(FB.IsLoggedIn) {
              var loginResult = (Dictionary<string, object>) Facebook.MiniJSON.Json.Deserialize(raw);
              // The token is read from the "access_token" key of the login result text; if that
              // key is missing, KeyNotFoundException is thrown inside the deferred action.
              string accessToken = (string) loginResult["access_token"];

                    
              FB.API("me/permissions", Facebook.HttpMethod.GET, delegate (FBResult result2) {
                string raw2 = result2.Text;
                string error2 = result2.Error;

                CoreMGR.StartThreadSafeFunction(delegate() {
                  if (!string.IsNullOrEmpty(error2)) {
                    MyDebug.LogError("FB ERROR: "+error2);

                    API_delete_me_permissions_Logout();
                    callback_onLogin.Invoke(false, "Couldn't login. Unknown Error");
                  } else {
                    MyDebug.Log(raw2); WriteoutJson(raw2);
                    Json_API_Me_Permissions = new Json_API_Me_Permissions(raw2);

                    // Birthday is mandatory; user_friends is optional and only decides which
                    // branch the coroutine takes.
                    if(!Json_API_Me_Permissions.user_birthday) {
                      API_delete_me_permissions_Logout();
                      callback_onLogin.Invoke(false, "You must give us your birthday permission to login.\nFor more info, see our Facebook Policy by clicking the little button next to the FacebookLogin button");
                    } else {
                      StartCoroutine(Coro_OnLoginSuccess_SetAccountInfo(accessToken, callback_onLogin));
                    }
                  }
                });
              });
            } else callback_onLogin.Invoke(false, string.Empty);
          }
        });
      });
    }

    public void API_Logout() {
      Logout();
    }

    public void API_delete_me_permissions_Logout() {
      FB.API("me/permissions", Facebook.HttpMethod.DELETE, delegate (FBResult result) {
        string raw = result.Text;
        string error = result.Error;

        CoreMGR.StartThreadSafeFunction(delegate() {
          // Logout below runs after either outcome, so local state is cleared even if the delete
          // request failed.
          if (error != null) {
            MyDebug.LogError(error);
          } else {
            MyDebug.Log("API_delete_me_permissions_Logout(): "+raw);
          }
          Logout();
        });
      });
    }
    #endregion

    #region coro stuff

    private IEnumerator Coro_OnLoginSuccess_SetAccountInfo(string accessToken, Action<bool, string> callback_onLogin) {
    yield return null;
      // if user allowed user_friends permission...
      if(Json_API_Me_Permissions.user_friends) {
        // Account is created before the requests go out, so IsOnline is already true while they
        // run.
        Account = new Account(accessToken);

        bool noErrors = true;
        // Counts outstanding requests; each response decrements it, except a successful one
        // arriving after the timeout, and the wait loop ends at zero.
        int threadsBack = 2;
        // Set when the wait gives up, so late successful responses are dropped instead of
        // overwriting the Json_API fields.
        bool isTimeOut = false;

        // GETTING USER FRIENDS
        FB.API("me/friends", Facebook.HttpMethod.GET, delegate (FBResult result) {
          string raw = result.Text;
          string error = result.Error;

          CoreMGR.StartThreadSafeFunction(delegate() {
            if(!string.IsNullOrEmpty(error)) {
              MyDebug.LogError("FB ERROR: "+error);
              noErrors = false;
            } else {
              MyDebug.Log(raw); WriteoutJson(raw);

              if(isTimeOut) {
                return;
              }

              Json_API_Me_Friends = new Json_API_Me_Friends(raw);
            }
            threadsBack--;
          });
        });

        FB.API("me/?fields=birthday,name,gender,locale", Facebook.HttpMethod.GET, delegate (FBResult result) {
          string raw = result.Text;
          string error = result.Error;

          CoreMGR.StartThreadSafeFunction(delegate() {
            if(!string.IsNullOrEmpty(error)) {
              MyDebug.LogError("FB ERROR: "+error);
              noErrors = false;
            } else {
              MyDebug.Log(raw); WriteoutJson(raw);

              if(isTimeOut) {
                return;
              }

              Json_API_Me = new Json_API_Me(raw);
            }
            threadsBack--;
          });
        });

        // Polled every 0.1 s for at most 10 s: starting at Time.time 5, the login fails once
        // Time.time passes 15 with a request still outstanding.
        const float maxLoadingTime = 10f;
        float onGiveUpTime = Time.time + maxLoadingTime;
        while(true) {
          yield return new WaitForSeconds(.1f);
          if(threadsBack <= 0) break;

          if(Time.time > onGiveUpTime) {// on give up
            isTimeOut = true;
            if(FB.IsLoggedIn) {
              API_delete_me_permissions_Logout();
            }
            callback_onLogin.Invoke(false, "Error: connecting to facebook timeout");
            yield break;
          }
        }



        // A failure in either request sends the whole login to the error path.
        if(noErrors) {
          try {
            // Exceptions such as a non-numeric id or one thrown by
            // Date.CreateDateFromFacebookBirthday are caught and turned into a failed login; any
            // gender other than "male", including null, gives false.
            Account.SetMeInfo(ulong.Parse(Json_API_Me.id), Json_API_Me.name, Date.CreateDateFromFacebookBirthday(Json_API_Me.birthday), (Json_API_Me.gender == "male") ? true : false, Json_API_Me.locale);
          } catch {
            if(FB.IsLoggedIn) {
              API_delete_me_permissions_Logout();
            }
            callback_onLogin.Invoke(false, "Couldn't login. Unknown Error");
            yield break;
          }
          Account.SetFriendsInfo(Json_API_Me_Friends.FacebookFriends, Json_API_Me_Friends.TotalFriendCount);
          // The portrait arrives later and is applied only if Account still has the same
          // FacebookID, so it is dropped after a logout or a different login; until then Account
          // keeps the default portrait.
          StartCoroutine(Coro_LoadFacebookProfileImage(Account.FacebookID, delegate(ulong facebookID, Sprite sprite) {
            if(Account != null) {
              if(Account.FacebookID == facebookID) {
                Account.SetPortrait(sprite);
              }
            }
          }));

          // Success is reported before the portrait has loaded.
          callback_onLogin.Invoke(true, string.Empty);
        } else {
          if(FB.IsLoggedIn) {
            API_delete_me_permissions_Logout();
          }
          callback_onLogin.Invoke(false, "Couldn't login. Unknown Error");
        }
      } else { // if user didnt allow user friends permission...
        // Without user_friends only the profile is fetched, with no timeout, and Account is
        // created only after that succeeds; Friends stays null, so HasPermisson_user_friends is
        // false.
        FB.API("me/?fields=birthday,name,gender,locale", Facebook.HttpMethod.GET, delegate (FBResult result) {
          string raw = result.Text;
          string error = result.Error;

          CoreMGR.StartThreadSafeFunction(delegate() {
            if(!string.IsNullOrEmpty(error)) {
              MyDebug.LogError(error);
              
              if(FB.IsLoggedIn) {
                API_delete_me_permissions_Logout();
              }
              callback_onLogin.Invoke(false, "Couldn't login. Unknown Error");
            } else {
              MyDebug.Log(raw); WriteoutJson(raw);

              Json_API_Me = new Json_API_Me(raw);
              Account = new Account(accessToken);

              try {
                Account.SetMeInfo(ulong.Parse(Json_API_Me.id), Json_API_Me.name, Date.CreateDateFromFacebookBirthday(Json_API_Me.birthday), (Json_API_Me.gender == "male") ? true : false, Json_API_Me.locale);
              } catch {
                if(FB.IsLoggedIn) {
                  API_delete_me_permissions_Logout();
                }
                callback_onLogin.Invoke(false, "Couldn't lokgin. Unknkown Error");
                return;
              }
              LoadFacebookProfileImage(Account.FacebookID, delegate(ulong facebookID, Sprite sprite) {
                if(Account != null) {
                  if(Account.FacebookID == facebookID) {
                    Account.SetPortrait(sprite);
                  }
                }
              });
              callback_onLogin.Invoke(true, string.Empty);
            }
          });
        });
      }
    }

    public void LoadFacebookProfileImage(ulong fbID, Action<ulong, Sprite> callback) {
      StartCoroutine(Coro_LoadFacebookProfileImage(fbID, callback));
    }
    /// <summary>
    /// In the Chinese version the default sprite is passed back at once. Otherwise the user's large
    /// picture is downloaded from the Graph API into a texture and wrapped in a sprite that covers
    /// the whole texture with a centered pivot. The callback gets fbID back so callers can match
    /// the result to an account.
    /// </summary>
    public IEnumerator Coro_LoadFacebookProfileImage(ulong fbID, Action<ulong, Sprite> callback) {
      if(CoreManager.Inst.IsChineseVersion) {
        callback(fbID, Sprite_DefaultPortrait);
      } else {
        WWW www = new WWW("https://graph.facebook.com/"+fbID.ToString()+"/picture?type=large");
        Texture2D texture = new Texture2D(50, 50, TextureFormat.DXT1, false);
        yield return www;
        www.LoadImageIntoTexture(texture);
        www.Dispose();

        callback(fbID, Sprite.Create(texture, new Rect(0.0f, 0.0f, texture.width, texture.height), new Vector2(0.5f, 0.5f)));
      }
    }
    #endregion

    #region misc funcs
    public void WriteoutAllJsonAPIVariables() {
      StringBuilder strBuilder = new StringBuilder();
      // Needs all three Json_API fields to be non-null; after Logout they are empty instances that
      // print default values.
      strBuilder.Append(Json_API_Me.ToString()+"\n" + Json_API_Me_Permissions.ToString()+"\n" + Json_API_Me_Friends.ToString());
      MyDebug.Log(strBuilder.ToString());
    }

    private void WriteoutJson(string jsonString) {
      // Only a top-level JSON object is listed key by key; an array or unparsable text falls
      // through to the warning.
      Dictionary<string, object> jsonEntries = Facebook.MiniJSON.Json.Deserialize(jsonString) as Dictionary<string, object>;
      if(jsonEntries != null) {
        StringBuilder strBuilder = new StringBuilder();
        foreach (var entry in jsonEntries) {
          strBuilder.Append("KEY: \""+entry.Key.ToString()+"\" \nVALUETYPE: "+entry.Value.GetType()+"\nVALUE: ["+entry.Value+"]\n\n");
        }
        MyDebug.Log(strBuilder.ToString());
      } else {
        MyDebug.LogWarning("Cant Writeout Json: " + jsonString);
      }
      
    }

    private void Logout() {
      // Replaced with empty instances rather than null, so later ToString calls on them still
      // work.
      Json_API_Me = new Json_API_Me();
      Json_API_Me_Permissions = new Json_API_Me_Permissions();
      Json_API_Me_Friends = new Json_API_Me_Friends();
      Account = null;
      // In the Chinese version only local state is cleared here.
      if(!CoreManager.Inst.IsChineseVersion) {
        FB.LogOut();
      }
    }
    #endregion
  }
}
