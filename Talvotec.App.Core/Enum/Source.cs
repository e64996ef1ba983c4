namespace Talvotec.App.Core.Enum
{
    /// <summary>
    /// Where a provider takes its data from: the on-device cache or the web service.
    /// </summary>
    public enum Source
    {
        Internal,
        External
    }
}
