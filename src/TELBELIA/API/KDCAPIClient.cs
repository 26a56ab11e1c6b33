/*
 * Wraps a JSON HTTP API behind static methods that share one login, one password and one bearer
 * token across all callers. CheckLogin stores the credentials and fetches a token. Post, Get and
 * Delete go through Send, which fetches a token when none is held and sends the request with a
 * Bearer header. On a 401 response it fetches a new token and retries once. Logout clears all
 * shared state, so calls then fail until CheckLogin runs again.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Text;
using System.Web.Script.Serialization;

namespace TELBELIA.API
{
  public static class KDCAPIClient
  {
    public static string ApiUrl = "https://api.service.example";

    /// <summary>
    /// Attempts start at 1 and a retry happens only while the count is below 2, so a request gets
    /// at most one retry.
    /// </summary>
    private const int MaxAuthorizationAttempts = 2;
    private static readonly JavaScriptSerializer serializer_ = new JavaScriptSerializer();

    private static string login_;
    private static string password_;
    private static string token_;

    public static string Token
    {
      get { return token_; }
    }

    public static bool CheckLogin(string login, string password)
    {
      login_ = login;
      password_ = password;
      // Cleared first so a failed check cannot leave an earlier token in use.
      token_ = null;

      try
      {
        token_ = GetAPIToken();
        // A response without a token key returns false, but the credentials stay stored.
        return !String.IsNullOrEmpty(token_);
      }
      catch
      {
        // Clearing the credentials as well makes later requests throw until CheckLogin succeeds
        // again.
        Logout();
        return false;
      }
    }

    public static void Logout()
    {
      token_ = null;
      login_ = null;
      password_ = null;
    }

    public static RESULT Post<RESULT>(object filter, string route)
    {
      string response = Send(route, "POST", filter, 1);
      return serializer_.Deserialize<RESULT>(response);
    }

    public static void Post(object filter, string route)
    {
      Send(route, "POST", filter, 1);
    }

    public static RESULT Get<RESULT>(string route)
    {
      string response = Send(route, "GET", null, 1);
      return serializer_.Deserialize<RESULT>(response);
    }

    public static void Delete(string route)
    {
      Send(route, "DELETE", null, 1);
    }

    private static string Send(string route, string method, object body, int authorizationAttempt)
    {
      EnsureToken();

      try
      {
        using (WebClient client = CreateClient(true))
        {
          string url = BuildUrl(route);

          if (method == "GET")
            return client.DownloadString(url);

          // Every method other than GET uploads the serialized body, or an empty string when the
          // body is null, as for Delete.
          return client.UploadString(url, method, body == null ? string.Empty : serializer_.Serialize(body));
        }
      }
      catch (WebException ex)
      {
        if (IsUnauthorized(ex) && authorizationAttempt < MaxAuthorizationAttempts)
        {
          // The new token replaces the shared one before the retry, so the retried request carries
          // it in its header.
          token_ = GetAPIToken();
          return Send(route, method, body, authorizationAttempt + 1);
        }

        throw;
      }
    }

    private static void EnsureToken()
    {
      if (!String.IsNullOrEmpty(token_))
        return;

      token_ = GetAPIToken();
      if (String.IsNullOrEmpty(token_))
        throw new InvalidOperationException("TELBELIA API authorization failed.");
    }

    private static string GetAPIToken()
    {
      if (String.IsNullOrEmpty(ApiUrl))
        throw new InvalidOperationException("TELBELIA API URL is empty.");
      if (String.IsNullOrEmpty(login_) || String.IsNullOrEmpty(password_))
        throw new InvalidOperationException("TELBELIA API credentials are empty.");

      using (WebClient client = CreateClient(false))
      {
        // Uses a client without an Authorization header, since no valid token may exist yet.
        string json = client.UploadString(BuildUrl("/user/authenticate"), "POST", serializer_.Serialize(new { login = login_, password = password_ }));
        Dictionary<string, object> response = serializer_.Deserialize<Dictionary<string, object>>(json);

        return GetString(response, "token");
      }
    }

    private static WebClient CreateClient(bool authorize)
    {
      WebClient client = new WebClient();

      client.Encoding = Encoding.UTF8;
      client.Headers[HttpRequestHeader.ContentType] = "application/json";

      if (authorize)
        client.Headers[HttpRequestHeader.Authorization] = "Bearer " + token_;

      return client;
    }

    private static string BuildUrl(string route)
    {
      if (String.IsNullOrEmpty(route))
        return ApiUrl;

      // A slash is added only when missing, so "orders" and "/orders" both produce ApiUrl +
      // "/orders".
      return ApiUrl + (route.StartsWith("/") ? route : "/" + route);
    }

    private static bool IsUnauthorized(WebException ex)
    {
      HttpWebResponse response = ex.Response as HttpWebResponse;
      // Timeouts and other failures without an HTTP response are not treated as 401 and are
      // rethrown by Send.
      return response != null && response.StatusCode == HttpStatusCode.Unauthorized;
    }

    private static string GetString(Dictionary<string, object> data, string key)
    {
      if (data == null)
        return null;

      foreach (KeyValuePair<string, object> pair in data)
      {
        // The key is matched case-insensitively, so a "Token" field is also accepted.
        if (pair.Key.Equals(key, StringComparison.InvariantCultureIgnoreCase))
          return pair.Value == null ? null : pair.Value.ToString();
      }

      return null;
    }
  }
}
