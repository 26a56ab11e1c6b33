/*
 * Shows enum parsing and description text, then signs in to the API at the URL in args[0], posts,
 * reads and deletes one basket and logs out, and finally opens a window with three lines. The
 * client's state is static: ApiUrl must be set before CheckLogin, and later calls use the token
 * that CheckLogin keeps until Logout.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using Common.Extensions;
using Common.Shapes;
using TELBELIA.API;

namespace Example
{
  public enum Fruit
  {
    [Description("Green apple")]
    Apple = 1,
    [Description("Ripe pear")]
    Pear = 2,
    Plum = 3
  }

  public static class Program
  {
    // Run as: Example.exe URL LOGIN PASSWORD, with the TELBELIA API stand-in at URL.
    [STAThread]
    public static void Main(string[] args)
    {
      foreach (string text in new string[] { "Apple", "2", "Plum", "7" })
      {
        Fruit? fruit = text.ToEnumNullable<Fruit>();
        Console.WriteLine("ToEnumNullable(\"" + text + "\"): " + (fruit.HasValue ? fruit.Value + " (" + fruit.Value.Description() + ")" : "null"));
      }
      // Unlike ToEnumNullable, ToEnum keeps an undefined number, and the tests expect Description
      // to fall back to that number, so "7" is printed.
      Console.WriteLine("ToEnum(\"7\"): " + "7".ToEnum<Fruit>().Description());

      KDCAPIClient.ApiUrl = args[0];
      if (!KDCAPIClient.CheckLogin(args[1], args[2]))
      {
        Console.WriteLine("Sign-in to " + args[0] + " failed.");
      }
      else
      {
        Console.WriteLine("Signed in, token " + KDCAPIClient.Token);
        // The server stores the posted JSON under the route and sends it back, so posted holds the
        // same fruit and count.
        Dictionary<string, object> posted = KDCAPIClient.Post<Dictionary<string, object>>(new { fruit = Fruit.Pear.Description(), count = 3 }, "/baskets/1");
        Console.WriteLine("Posted: fruit " + posted["fruit"] + ", count " + posted["count"]);
        Dictionary<string, object> got = KDCAPIClient.Get<Dictionary<string, object>>("/baskets/1");
        Console.WriteLine("Got: fruit " + got["fruit"] + ", count " + got["count"]);
        KDCAPIClient.Delete("/baskets/1");
        Console.WriteLine("Deleted /baskets/1");
        KDCAPIClient.Logout();
        Console.WriteLine("Logged out, token " + (KDCAPIClient.Token ?? "null"));
      }

      Form form = new Form();
      form.Text = "Lines";
      form.ClientSize = new System.Drawing.Size(300, 200);
      Line diagonal = new Line(150, 20, 270, 180);
      diagonal.Width = 6;
      Line vertical = new Line(100, 20, 100, 180);
      // RoundAngle is set before Width because the tests show it only takes effect once Width is
      // set afterward.
      vertical.RoundAngle = 0.6f;
      vertical.Width = 12;
      form.Controls.Add(new Line(20, 100, 80, 100));
      form.Controls.Add(diagonal);
      form.Controls.Add(vertical);
      Application.Run(form);
    }
  }
}
