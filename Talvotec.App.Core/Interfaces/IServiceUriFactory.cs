namespace Talvotec.App.Core.Interfaces {
    /// <summary>
    /// Builds the addresses of the scheduling service; no caller uses a member of it yet.
    /// </summary>
    public interface IServiceUriFactory {
    }
}
