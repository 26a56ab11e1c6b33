/*
 * Pins down the parsing and description behaviour of the enum extensions, including undefined
 * numbers and numbers outside the underlying type's range.
 */
using System;
using System.ComponentModel;
using Common.Extensions;
using Xunit;

namespace Tests
{
  public enum Shade
  {
    [Description("Light shade")]
    Light = 1,
    Dark = 2
  }

  public enum Level : byte
  {
    Low = 1
  }

  public class EnumerationExtensionsTests
  {
    [Fact]
    public void ParsesDefinedNamesAndNumbers()
    {
      Assert.Equal(Shade.Dark, "Dark".ToEnumNullable<Shade>());
      Assert.Equal(Shade.Dark, "2".ToEnumNullable<Shade>());
      Assert.Null("".ToEnumNullable<Shade>());
      Assert.Null("99".ToEnumNullable<Shade>());
      Assert.Equal(Level.Low, "1".ToEnumNullable<Level>());
      // 300 does not fit in Level's byte, so parsing gives null rather than a value.
      Assert.Null("300".ToEnumNullable<Level>());

      // ToEnum, unlike ToEnumNullable, accepts an undefined number.
      Assert.Equal((Shade)99, "99".ToEnum<Shade>());
      Assert.Throws<ArgumentException>(() => "Grey".ToEnum<Shade>());
    }

    [Fact]
    public void DescribesEachValue()
    {
      Assert.Equal("Light shade", Shade.Light.Description());
      Assert.Equal("Dark", Shade.Dark.Description());
      Assert.Equal("99", ((Shade)99).Description());
    }
  }
}
