/*
 * Sends Facebook Graph API calls through FB.API and passes their results to the FacebookManager
 * instance got from DataHandler. Each method starts one GET or DELETE call and returns at once;
 * the result arrives later in a callback. Every callback first checks result.Error, logs a warning
 * and stops on failure. Otherwise it copies ResultDictionary and, for list queries, pulls the
 * "data" list out of that copy. GetPlayerInfo is the only one that tells the manager about a
 * failure, by passing null.
 */
using System.Collections.Generic;
using Facebook.Unity;
using UnityEngine;

// Facebook Graph API 请求, 结果交给 FacebookManager
public static class FBGraph
{
    public static void GetPlayerInfo()
    {
        FB.API("/me?fields=id,name,email,picture.width(200).height(200)", HttpMethod.GET, (result) =>
        {
            if (result.Error != null)
            {
                Debug.LogWarning("FBGraph GetPlayerInfo Error: " + result.Error);
                // Passing null lets the manager react to the failed lookup; the other methods make
                // no manager call on error.
                DataHandler<FacebookManager>.Instance.SetPlayerInfo(null);
                return;
            }
            // The response's dictionary is copied into a new Dictionary before being handed on.
            DataHandler<FacebookManager>.Instance.SetPlayerInfo(new Dictionary<string, object>(result.ResultDictionary));
        });
    }

    public static void GetFriends()
    {
        FB.API("/me/friends?fields=id,name,picture.width(200).height(200)", HttpMethod.GET, (result) =>
        {
            if (result.Error != null)
            {
                Debug.LogWarning("FBGraph GetFriends Error: " + result.Error);
                return;
            }
            List<object> friends = DictionaryConvert.listValue(new Dictionary<string, object>(result.ResultDictionary), "data");
            // When the response has no "data" list, SetFriends is not called at all.
            if (friends != null)
            {
                DataHandler<FacebookManager>.Instance.SetFriends(friends);
            }
        });
    }

    public static void GetInvitableFriends()
    {
        FB.API("/me/invitable_friends?fields=id,name,picture.width(200).height(200)", HttpMethod.GET, (result) =>
        {
            if (result.Error != null)
            {
                Debug.LogWarning("FBGraph GetInvitableFriends Error: " + result.Error);
                return;
            }
            List<object> friends = DictionaryConvert.listValue(new Dictionary<string, object>(result.ResultDictionary), "data");
            // When the response has no "data" list, SetInvitableFriends is not called.
            if (friends != null)
            {
                DataHandler<FacebookManager>.Instance.SetInvitableFriends(friends);
            }
        });
    }

    public static void GetAppRequests()
    {
        FB.API("/me/apprequests?fields=id,from,to,created_time,data", HttpMethod.GET, (result) =>
        {
            if (result.Error != null)
            {
                Debug.LogWarning("FBGraph GetAppRequests Error: " + result.Error);
                return;
            }
            List<object> requests = DictionaryConvert.listValue(new Dictionary<string, object>(result.ResultDictionary), "data");
            if (requests != null)
            {
                DataHandler<FacebookManager>.Instance.SetAppRequests(requests);
                // CheckRequests runs only after the new list is stored through SetAppRequests, and
                // never when the list is missing.
                DataHandler<FacebookManager>.Instance.CheckRequests();
            }
        });
    }

    public static void DeleteAppRequest(string requestId)
    {
        // The request id is used as the whole Graph path, so id "123" sends DELETE /123.
        FB.API("/" + requestId, HttpMethod.DELETE, (result) =>
        {
            if (result.Error != null)
            {
                Debug.LogWarning("FBGraph DeleteAppRequest Error: " + result.Error);
                return;
            }
            DataHandler<FacebookManager>.Instance.DeletedAppRequest();
        });
    }
}
