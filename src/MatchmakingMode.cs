/// <summary>
/// Byte-backed matchmaking modes; the values 0 to 2 each fit in one byte.
/// </summary>
public enum MatchmakingMode : byte
{
    FillRoom,
    SerialMatching,
    RandomMatching,
}
