namespace UniversalTimingClient.Models
{
    /// <summary>
    /// The timing system a connection reads, stored as its Type.
    /// </summary>
    public enum Connector
    {
        Alkamel = 1,
        SWISS = 2,
        HH = 3
    }
}
