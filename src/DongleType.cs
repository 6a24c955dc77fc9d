namespace Dongle
{
    /// <summary>
    /// The kind of hardware key that Dongle.Check talks to.
    /// </summary>
    public enum DongleType { Tiny, Superpro }
}
