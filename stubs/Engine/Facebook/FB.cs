// Stand-in for the Facebook SDK in the shape the game calls (global FB, FBResult, delegates; Facebook.HttpMethod): answers from FacebookStandIn.Profile, callbacks at the end of a frame.
using System;
using System.Collections.Generic;
using System.Text.Json;
using Facebook.Unity;
using UnityEngine;

namespace Facebook
{
    public enum HttpMethod
    {
        GET,
        DELETE
    }
}

public delegate void InitDelegate();

public delegate void HideUnityDelegate(bool isUnityShown);

public delegate void FacebookDelegate(FBResult result);

public class FBResult
{
    internal FBResult(string text, string error)
    {
        Text = text ?? "";
        Error = error;
    }

    public string Text { get; private set; }

    public string Error { get; private set; }
}

public static class FB
{
    private static readonly List<Action> pending = new List<Action>();
    private static HashSet<string> granted = new HashSet<string>();

    static FB()
    {
        PlayerLoop.LateFrame += Deliver;
    }

    // StandIn.Reset.
    internal static void ResetState()
    {
        pending.Clear();
        granted = new HashSet<string>();
        IsInitialized = false;
        IsLoggedIn = false;
        FacebookStandIn.Profile = null;
        FacebookStandIn.appRequests.Clear();
        FacebookStandIn.LogOutCount = 0;
    }

    public static bool IsInitialized { get; private set; }

    public static bool IsLoggedIn { get; private set; }

    /// <summary>
    /// onHideUnity and authResponse are ignored and nothing is contacted, unlike the SDK.
    /// IsInitialized only turns true when the queued callback runs at the frame's end.
    /// </summary>
    public static void Init(InitDelegate onInitComplete, HideUnityDelegate onHideUnity = null, string authResponse = null)
    {
        Later(() =>
        {
            IsInitialized = true;
            onInitComplete?.Invoke();
        });
    }

    // Succeeds for FacebookStandIn.Profile: the asked permissions (and public_profile) but the declined ones are granted.
    public static void LogInWithReadPermissions(string scope = "", FacebookDelegate callback = null)
    {
        FacebookProfile profile = FacebookStandIn.Profile;
        Later(() =>
        {
            FBResult result;
            if (!IsInitialized)
            {
                result = new FBResult("", "FB.Init() has to be called first.");
            }
            else if (profile == null)
            {
                IsLoggedIn = false;
                result = new FBResult("", "Login failed: no Facebook user.");
            }
            else
            {
                granted = new HashSet<string> { "public_profile" };
                foreach (string p in (scope ?? "").Split(','))
                {
                    if (p.Trim().Length > 0)
                    {
                        granted.Add(p.Trim());
                    }
                }
                granted.ExceptWith(profile.DeclinedPermissions);
                IsLoggedIn = true;
                result = new FBResult(JsonSerializer.Serialize(new Dictionary<string, object>
                {
                    { "access_token", profile.AccessToken },
                    { "user_id", profile.Id },
                    { "granted_permissions", new List<string>(granted) },
                    { "declined_permissions", profile.DeclinedPermissions },
                }), null);
            }
            callback?.Invoke(result);
        });
    }

    // Answers "me?fields=..." (me/?fields=... too), "me/friends", "me/permissions" and its DELETE (which logs out).
    public static void API(string query, Facebook.HttpMethod method, FacebookDelegate callback = null, Dictionary<string, string> formData = null)
    {
        Later(() =>
        {
            FBResult result = Answer(query ?? "", method);
            callback?.Invoke(result);
        });
    }

    /// <summary>
    /// Only stores the message; the SDK shows a request dialog to the user.
    /// </summary>
    public static void AppRequest(string message)
    {
        FacebookStandIn.appRequests.Add(message);
    }

    /// <summary>
    /// Only clears IsLoggedIn and counts the call. The granted set is kept until the next
    /// successful login replaces it.
    /// </summary>
    public static void LogOut()
    {
        IsLoggedIn = false;
        FacebookStandIn.LogOutCount++;
    }

    private static FBResult Answer(string query, Facebook.HttpMethod method)
    {
        FacebookProfile profile = FacebookStandIn.Profile;
        if (!IsLoggedIn || profile == null)
        {
            return new FBResult("", "An active access token must be used to query information about the current user.");
        }
        string path = query;
        string fields = null;
        int q = query.IndexOf('?');
        if (q >= 0)
        {
            path = query.Substring(0, q);
            foreach (string part in query.Substring(q + 1).Split('&'))
            {
                if (part.StartsWith("fields=", StringComparison.Ordinal))
                {
                    fields = Uri.UnescapeDataString(part.Substring(7));
                }
            }
        }
        path = path.Trim('/');
        if (path == "me" && method == Facebook.HttpMethod.GET)
        {
            Dictionary<string, object> me = new Dictionary<string, object>();
            foreach (string field in (fields ?? "id,name").Split(','))
            {
                string f = field.Trim();
                object value = f == "id" ? profile.Id
                    : f == "name" ? profile.Name
                    : f == "birthday" && granted.Contains("user_birthday") ? profile.Birthday
                    : f == "gender" ? profile.Gender
                    : f == "locale" ? profile.Locale
                    : null;
                if (value != null)
                {
                    me[f] = value;
                }
            }
            if (!me.ContainsKey("id"))
            {
                me["id"] = profile.Id;
            }
            return new FBResult(JsonSerializer.Serialize(me), null);
        }
        if (path == "me/friends" && method == Facebook.HttpMethod.GET)
        {
            List<object> data = new List<object>();
            if (granted.Contains("user_friends"))
            {
                foreach (FacebookFriend friend in profile.Friends)
                {
                    data.Add(new Dictionary<string, object> { { "name", friend.Name }, { "id", friend.Id } });
                }
            }
            return new FBResult(JsonSerializer.Serialize(new Dictionary<string, object>
            {
                { "data", data },
                { "summary", new Dictionary<string, object> { { "total_count", profile.Friends.Count } } },
            }), null);
        }
        if (path == "me/permissions" && method == Facebook.HttpMethod.GET)
        {
            List<object> data = new List<object>();
            foreach (string p in granted)
            {
                data.Add(new Dictionary<string, object> { { "permission", p }, { "status", "granted" } });
            }
            foreach (string p in profile.DeclinedPermissions)
            {
                data.Add(new Dictionary<string, object> { { "permission", p }, { "status", "declined" } });
            }
            return new FBResult(JsonSerializer.Serialize(new Dictionary<string, object> { { "data", data } }), null);
        }
        if (path == "me/permissions" && method == Facebook.HttpMethod.DELETE)
        {
            granted = new HashSet<string>();
            IsLoggedIn = false;
            return new FBResult("{\"success\":true}", null);
        }
        return new FBResult("", "Unsupported request: " + method + " " + query);
    }

    private static void Later(Action action)
    {
        pending.Add(action);
    }

    // Callbacks run later, at the end of the frame (as the SDK answers asynchronously); calls made by a callback wait a frame.
    private static void Deliver()
    {
        Action[] due = pending.ToArray();
        pending.Clear();
        foreach (Action a in due)
        {
            try
            {
                a();
            }
            catch (Exception e)
            {
                PlayerLoop.ReportException(e);
            }
        }
    }
}
