/*
 * CreateUriFactory builds a new ServiceUriFactory on each call; App hands one
 * ServiceInformationFactory to all nine services it creates.
 */
using Talvotec.App.Core.Interfaces;

namespace Talvotec.App.Core.Helpers
{
    public class ServiceInformationFactory : IServiceInformationFactory
    {
        public IServiceUriFactory CreateUriFactory()
        {
            return new ServiceUriFactory();
        }
    }

    public class ServiceUriFactory : IServiceUriFactory
    {
    }
}
