/*
 * A mock IApiManager: both calls pause for one second and then return true, ignoring their
 * arguments, so callers see a delay and a success result without any request being sent.
 */
using System;
using System.Net.Http;
using System.Threading.Tasks;
using Newtonsoft.Json;

namespace SelteTec.Data.API
{
    #region class - ApiMockManager
    public class ApiMockManager : Contracts.IApiManager
    {
        public async Task<bool> LoginUser(UserCredentials credentials)
        {
            await Task.Delay(1000);
            return true;
        }

        public async Task<bool> SendServiceForm(ServiceForm serviceForm)
        {
            await Task.Delay(1000);
            return true;
        }
    }
    #endregion
}
