/// <summary>
/// Seven pop-up states; None is 0, so an unset field reads as None.
/// </summary>
public enum PopUpState
{
    None,
    Options,
    Leaderboards,
    Achievements,
    Credits,
    FreeCredits,
    FriendJoin
}
