/// <summary>
/// Declared outside any namespace, separate from the IDateItem types in CMN and Profile.
/// </summary>
public interface IDateItem
{
  DTime StartDate{ get; set;}
  DTime EndDate { get; set; }
}
