// Stand-in for the TELBELIA API server, which cannot be reached from here. It does only what
// TELBELIA.API.KDCAPIClient calls: POST /user/authenticate gives a token for the one login it was
// started with; every other route needs that token and stores, answers or removes a JSON body
// under the route. Tokens and bodies are kept in memory only.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;
using System.Web.Script.Serialization;

namespace TelbeliaApi
{
  public class TelbeliaApiServer
  {
    private readonly HttpListener listener_ = new HttpListener();
    private readonly JavaScriptSerializer serializer_ = new JavaScriptSerializer();
    private readonly HashSet<string> tokens_ = new HashSet<string>();
    private readonly Dictionary<string, string> stored_ = new Dictionary<string, string>();
    private readonly string login_;
    private readonly string password_;

    public TelbeliaApiServer(string prefix, string login, string password)
    {
      listener_.Prefixes.Add(prefix);
      login_ = login;
      password_ = password;
    }

    public static void Main(string[] args)
    {
      new TelbeliaApiServer(args[0], args[1], args[2]).Start();
      Console.WriteLine("TELBELIA API stand-in on " + args[0]);
      Thread.Sleep(Timeout.Infinite);
    }

    public void Start()
    {
      listener_.Start();
      Thread thread = new Thread(Serve);
      thread.IsBackground = true;
      thread.Start();
    }

    public void Stop()
    {
      listener_.Close();
    }

    private void Serve()
    {
      while (true)
      {
        HttpListenerContext context;
        try
        {
          context = listener_.GetContext();
        }
        catch (Exception)
        {
          return;
        }

        using (HttpListenerResponse response = context.Response)
        {
          string body;
          response.StatusCode = Answer(context.Request, out body);
          // No connection is kept, so a client meets a restarted stand-in on a new one.
          response.KeepAlive = false;
          if (body != null)
          {
            byte[] bytes = Encoding.UTF8.GetBytes(body);
            response.ContentType = "application/json";
            response.OutputStream.Write(bytes, 0, bytes.Length);
          }
        }
      }
    }

    private int Answer(HttpListenerRequest request, out string body)
    {
      string route = request.Url.AbsolutePath;
      string sent;
      using (StreamReader reader = new StreamReader(request.InputStream, Encoding.UTF8))
        sent = reader.ReadToEnd();
      body = null;

      if (request.HttpMethod == "POST" && route == "/user/authenticate")
      {
        Dictionary<string, object> credentials = serializer_.Deserialize<Dictionary<string, object>>(sent);
        object login, password;
        if (credentials == null || !credentials.TryGetValue("login", out login) || !credentials.TryGetValue("password", out password)
            || !login_.Equals(login) || !password_.Equals(password))
          return 401;

        string token = Guid.NewGuid().ToString("N");
        tokens_.Add(token);
        body = serializer_.Serialize(new { token = token });
        return 200;
      }

      string authorization = request.Headers["Authorization"];
      if (authorization == null || !authorization.StartsWith("Bearer ") || !tokens_.Contains(authorization.Substring(7)))
        return 401;

      if (request.HttpMethod == "POST")
        body = stored_[route] = sent;
      else if (!stored_.TryGetValue(route, out body))
        return 404;
      else if (request.HttpMethod == "DELETE")
        stored_.Remove(route);
      return 200;
    }
  }
}
