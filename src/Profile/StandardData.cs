/*
 * Declares contracts naming indexed or unique properties, plus read-only id and date items, with
 * IDateToItem adding a settable end date.
 */
using System;

namespace Profile
{
  public interface IPropertyIndex
  {
    string[] IndexedProperties { get; }
  }

  public interface IPropertyUniqueIndex
  {
    string[] UniqueProperties { get; }
  }

  public interface IDateItem
  {
    DateTime Date { get; }
  }
  public interface IDateToItem : IDateItem
  {
    DateTime DateTo { get; set; }
  }

  public interface IIdItem
  {
    uint Id { get; }
  }
}
