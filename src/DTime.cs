/// <summary>
/// A date value, used by the global IDateItem (StartDate, EndDate) and by Profile.IDateToItem.DateTo.
/// </summary>
public struct DTime
{
}
