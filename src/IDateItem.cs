/*
 * Declares a global-namespace contract for items spanning a start and end date.
 */
using System;

public interface IDateItem
{
  DateTime StartDate{ get; set;}
  DateTime EndDate { get; set; }
}
