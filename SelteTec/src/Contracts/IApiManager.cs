/*
 * Contract for asynchronous backend calls, user login and service form submission, each returning
 * a Task of bool.
 */
using System.Threading.Tasks;
using System.Net.Http;

using SelteTec.Data.API;

using SelteTec.DRANEDOR.Utils;

namespace SelteTec.Contracts
{
    public interface IApiManager
    {
        // USER
        Task<bool> LoginUser(UserCredentials credentials);

        // SERVICE FORM
        Task<bool> SendServiceForm(ServiceForm serviceForm);
    }
}
