/*
 * Shared request cycle for the REST proxies: a subclass sets Resource, calls InitializeProxy, adds
 * headers and parameters to Request, then calls ExecuteRequest, which fills Response,
 * TransferObject and IsSuccess.
 */
namespace Alvonia.TortaNiaMobile.Proxies
{
    using RestSharp.Portable;
    using Alvonia.TortaNiaMobile.Commons.Interfaces;

    using RestSharp.Portable.HttpClient;
    using Newtonsoft.Json;
    using Alvonia.TortaNiaMobile.Models;

    public class BaseProxy<T> where T: class
    {
        /// <summary>
        /// Set when the instance is built: the WNC_BASE_URL environment variable if it is defined,
        /// otherwise the built-in address.
        /// </summary>
        public string BaseUrl = System.Environment.GetEnvironmentVariable("WNC_BASE_URL") ?? "https://wnc-backend.example/WNC";

        public string Resource { get; set; }

        public T TransferObject { get; set; }

        public RestClient Client { get; set; }

        public RestRequest Request { get; set; }

        public IRestResponse Response { get; set; }

        public bool IsSuccess { get; set; }

        public void ExecuteRequest()
        {
            //excecute it
            this.Response = Client.Execute(Request).Result;
            this.DeserializeJson();

            //validation
            IsSuccess = (int)Response.StatusCode == 200;
        }

        public void DeserializeJson()
        {
            this.TransferObject = JsonConvert.DeserializeObject<T>(Response.Content);
        }

        public void InitializeProxy(Method method)
        {
            this.Client = new RestClient(BaseUrl);
            // The request takes Resource at this point, so Resource must be set before this call.
            this.Request = new RestRequest(Resource, method);
        }
    }
}
