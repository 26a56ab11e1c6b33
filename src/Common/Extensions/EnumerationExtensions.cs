using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;

namespace Common.Extensions
{
  public static class EnumerationExtensions
  {
    /// <summary>
    ///   Can parse numeric and text value into Enum type. In case of invalid value format, NULL is returned.
    /// </summary>
    /// <typeparam name="TEnumType">Parsing enumeration type</typeparam>
    /// <param name="value">Parsing value</param>
    /// <returns>Parsed enumeration value or NULL</returns>
    public static TEnumType? ToEnumNullable<TEnumType>(this string value) where TEnumType : struct
    {
      if (String.IsNullOrEmpty(value))
        return null;

      int intValue;
      // Numeric text is accepted only if the number is defined. "99" on an enum without 99 goes on
      // to the name check and gives null.
      if (Int32.TryParse(value, out intValue) && Enum.GetValues(typeof(TEnumType)).Cast<object>().Any(v => Convert.ToDecimal(v) == intValue))
        return (TEnumType)Enum.Parse(typeof(TEnumType), value);

      // A name must match exactly, including case; comma-separated flag combinations are not
      // defined names, so they give null.
      if (!Enum.IsDefined(typeof(TEnumType), value))
        return null;

      return (TEnumType)Enum.Parse(typeof(TEnumType), value);
    }

    /// <summary>
    ///   Can parse numeric and text value into Enum type.
    /// </summary>
    /// <typeparam name="TEnumType">Parsing enumeration type</typeparam>
    /// <param name="value">Parsing value</param>
    public static TEnumType ToEnum<TEnumType>(this string value) where TEnumType : struct
    {
      // Throws for null, empty or unknown names; numeric text parses even when that number is not
      // defined.
      return (TEnumType)Enum.Parse(typeof(TEnumType), value);
    }

    /// <summary>
    /// Keeps each description for the life of the process, accessed without locking.
    /// </summary>
    private static Dictionary<Type, Dictionary<Enum, string>> EnumDescriptionStorage = new Dictionary<Type, Dictionary<Enum, string>>();

    public static string Description(this Enum e)
    {
      if (e == null)
        return string.Empty;

      Dictionary<Enum, string> storage;

      if (!EnumDescriptionStorage.TryGetValue(e.GetType(), out storage))
      {
        EnumDescriptionStorage[e.GetType()] = new Dictionary<Enum, string>();
        storage = EnumDescriptionStorage[e.GetType()];
      }

      string result;

      if (!storage.TryGetValue(e, out result))
      {
        // Undefined values and flag combinations have no field of that name, so their ToString
        // text is used.
        FieldInfo field = e.GetType().GetField(e.ToString());
        object[] attributes = field == null ? null : field.GetCustomAttributes(typeof(DescriptionAttribute), false);
        result = ((attributes != null) && attributes.Any()) ? ((DescriptionAttribute)attributes[0]).Description : e.ToString();

        storage[e] = result;
      }

      return result;
    }
  }
}
