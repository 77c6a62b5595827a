/*
 * Runs the same request cycle as BaseProxy, but BaseUrl is fixed to one address and cannot be
 * overridden from the environment.
 */
namespace Alvonia.TortaNiaMobile.Proxies
{
    using Alvonia.TortaNiaMobile.Commons.Interfaces;

    using RestSharp.Portable.HttpClient;
    using Newtonsoft.Json;
    using Alvonia.TortaNiaMobile.Models;
    using RestSharp.Portable;

    public class BaseTestProxy<T> where T: class
    {
        public string BaseUrl = "https://www.transactions-test.example/wsapp.php";

        public RestClient Client { get; set; }

        public RestRequest Request { get; set; }

        public IRestResponse Response { get; set; }

        public string Resource { get; set; }

        public T TransferObject { get; set; }

        /// <summary>
        /// Deserializes the json.
        /// </summary>
        public void DeserializeJson()
        {
            this.TransferObject = JsonConvert.DeserializeObject<T>(Response.Content);
        }

        /// <summary>
        /// Determines whether this instance is success.
        /// </summary>
        public bool IsSuccess { get; set; }

        /// <summary>
        /// Initializes the proxy.
        /// </summary>
        /// <param name="method">The method.</param>
        public void InitializeProxy(Method method)
        {
            // A fresh client and request replace any left from an earlier call on this instance,
            // so headers and parameters do not carry over.
            this.Client = new RestClient(BaseUrl);
            this.Request = new RestRequest(Resource, method);
        }

        /// <summary>
        /// Executes the request.
        /// </summary>
        public void ExecuteRequest()
        {
            //excecute it
            this.Response = Client.Execute(Request).Result;
            // Execute returns a task and .Result blocks until it completes. The body is parsed
            // before the status check, so if deserializing throws, IsSuccess keeps its earlier
            // value. Only status 200 counts as success, so 201 or 204 give false.
            this.DeserializeJson();

            //validation
            IsSuccess = (int)Response.StatusCode == 200;
        }
    }
}
