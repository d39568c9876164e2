/// <summary>
/// Eight trick kinds, numbered 0 to 7 in the order they are declared.
/// </summary>
public enum TrickType
{
    Spin, 
    Frontflip, 
    Backflip, 
    Airtime, 
    Drift, 
    Gap, 
    Cleanlanding,
    Reverse
}
