/*
 * Declares a single asynchronous Synchronize operation for implementations to provide.
 */
using System.Security.Cryptography.X509Certificates;
using System.Threading.Tasks;

namespace ApplicationCommon.Localization
{
    public interface ISynchronizationService
    {
        Task Synchronize();
    }
}
