namespace UniversalTimingClient.Model
{
    /// <summary>
    /// A car replacement: the car number as the timing system sends it, and the text written in its
    /// place.
    /// </summary>
    public class Car
    {
        public string Number { get; set; }
        public string Replacement { get; set; }
    }
}
