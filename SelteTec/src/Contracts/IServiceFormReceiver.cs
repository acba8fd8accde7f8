/*
 * Receives a service form once it has been composed.
 */
using SelteTec.Data.API;

namespace SelteTec.Contracts
{
    public interface IServiceFormReceiver
    {
        void ServiceFormComposed(ServiceForm serviceForm);
    }
}
