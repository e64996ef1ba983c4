namespace Talvotec.App.Core.Interfaces {
    /// <summary>
    /// Reads and writes the cache files of this device; found through DependencyService.
    /// </summary>
    public interface ICacheIO {
        bool Exists(string filename);
        T Load<T>(string filename);
        void Save(string filename, string data);
    }
}
