/*
 * An IApiManager whose login and service-form submission each wait one second and then report
 * success, without reading the credentials or form passed in.
 */
using System;
using System.Net.Http;
using System.Threading.Tasks;
using Newtonsoft.Json;

namespace SelteTec.Data.API
{
    public class ApiManager : Contracts.IApiManager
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
}
