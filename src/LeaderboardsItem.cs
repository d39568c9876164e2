/// <summary>
/// A plain data pair holding a name and a score, both kept as strings.
/// </summary>
public class LeaderboardsItem
{ 
    public string name;
    public string score;
}
