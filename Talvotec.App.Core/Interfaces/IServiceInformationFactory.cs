/*
 * Declares a contract whose single method supplies an IServiceUriFactory.
 */
namespace Talvotec.App.Core.Interfaces {
    public interface IServiceInformationFactory {
        IServiceUriFactory CreateUriFactory();
    }
}
