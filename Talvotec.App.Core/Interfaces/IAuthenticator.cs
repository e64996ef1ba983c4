using System.Threading.Tasks;

namespace Talvotec.App.Core.Interfaces {
    /// <summary>
    /// The platform's sign-in, found through DependencyService; it fills Authentication.Instance.
    /// </summary>
    public interface IAuthenticator {
        Task SignInAsync();
    }
}
