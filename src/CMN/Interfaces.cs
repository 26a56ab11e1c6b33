/*
 * Declares small contracts for items carrying an id, a date, or history data.
 */
using System;

namespace CMN
{
  public interface IIdItem
  {
    uint Id { get; set; }
  }

  public interface IDateItem
  {
    DateTime Date { get; set; }
  }

  public interface IHistoryObject
  {
    string GetHistoryValue();
    uint GetHistoryId();
    uint GetHistoryType();
    int GetHistoryRefValue();
  }
}
