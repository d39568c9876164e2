/// <summary>
/// Ordered from least to most output (0, 1, 2), so keep this order if levels are compared.
/// </summary>
public enum PhotonLogLevel
{
    /// <summary>
    /// Only error logs.
    /// </summary>
    ErrorsOnly,
    /// <summary>
    /// Informational logs about changing state.
    /// </summary>
    Informational,
    /// <summary>
    /// Debug logging for all operations and events.
    /// </summary>
    Full,
}
