/*
 * Exercises the static KDCAPIClient against an in-memory server started for each test on a free
 * local port.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using TELBELIA.API;
using TelbeliaApi;
using Xunit;

namespace Tests
{
  public class KDCAPIClientTests : IDisposable
  {
    private readonly string prefix_;
    private TelbeliaApiServer server_;

    public KDCAPIClientTests()
    {
      // Binding to port 0 lets the system choose a free port, which is released at once for the
      // server to take.
      TcpListener free = new TcpListener(IPAddress.Loopback, 0);
      free.Start();
      int port = ((IPEndPoint)free.LocalEndpoint).Port;
      free.Stop();

      prefix_ = "http://localhost:" + port + "/";
      server_ = new TelbeliaApiServer(prefix_, "demo", "secret");
      server_.Start();
      // Client state is static, so each test points it at its own server, and Dispose logs out to
      // clear the token.
      KDCAPIClient.ApiUrl = prefix_.TrimEnd('/');
    }

    public void Dispose()
    {
      server_.Stop();
      KDCAPIClient.Logout();
    }

    [Fact]
    public void SignsInOnlyWithTheRightPassword()
    {
      Assert.True(KDCAPIClient.CheckLogin("demo", "secret"));
      Assert.False(String.IsNullOrEmpty(KDCAPIClient.Token));

      Assert.False(KDCAPIClient.CheckLogin("demo", "wrong"));
      Assert.Null(KDCAPIClient.Token);
      Assert.Throws<InvalidOperationException>(() => KDCAPIClient.Get<Dictionary<string, object>>("records/1"));
    }

    [Fact]
    public void PostsGetsAndDeletes()
    {
      Assert.True(KDCAPIClient.CheckLogin("demo", "secret"));

      Dictionary<string, object> posted = KDCAPIClient.Post<Dictionary<string, object>>(new { name = "first", count = 2 }, "/records/1");
      Assert.Equal("first", posted["name"]);
      // Without the leading slash this reaches the same route, and it replaces the stored body, so
      // count reads 3.
      KDCAPIClient.Post(new { name = "second", count = 3 }, "records/1");
      Assert.Equal(3, KDCAPIClient.Get<Dictionary<string, object>>("/records/1")["count"]);

      KDCAPIClient.Delete("/records/1");
      Assert.Throws<WebException>(() => KDCAPIClient.Get<Dictionary<string, object>>("/records/1"));

      KDCAPIClient.Logout();
      Assert.Null(KDCAPIClient.Token);
    }

    [Fact]
    public void SignsInAgainAfterA401()
    {
      Assert.True(KDCAPIClient.CheckLogin("demo", "secret"));
      string token = KDCAPIClient.Token;

      // A new server holds no tokens, so the next call gets 401; the client is expected to sign in
      // again and retry, ending with a different token.
      server_.Stop();
      server_ = new TelbeliaApiServer(prefix_, "demo", "secret");
      server_.Start();

      Assert.Equal("first", KDCAPIClient.Post<Dictionary<string, object>>(new { name = "first" }, "/records/2")["name"]);
      Assert.NotEqual(token, KDCAPIClient.Token);
    }
  }
}
