// Stand-in for RestSharp.Portable (not served by NuGet here): REST requests over HttpClient.
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Text.Json;
using System.Threading.Tasks;

namespace RestSharp.Portable
{
    public enum Method
    {
        GET,
        POST
    }

    public enum ParameterType
    {
        GetOrPost,
        RequestBody,
        HttpHeader
    }

    public class Parameter
    {
        public string Name { get; set; }

        public object Value { get; set; }

        public ParameterType Type { get; set; }
    }

    public interface IRestResponse
    {
        string Content { get; }

        HttpStatusCode StatusCode { get; }
    }

    public class RestRequest
    {
        public RestRequest(string resource, Method method)
        {
            Resource = resource;
            Method = method;
        }

        public string Resource { get; }

        public Method Method { get; }

        public List<Parameter> Parameters { get; } = new List<Parameter>();

        public RestRequest AddHeader(string name, string value)
        {
            return AddParameter(name, value, ParameterType.HttpHeader);
        }

        public RestRequest AddParameter(string name, object value, ParameterType type = ParameterType.GetOrPost)
        {
            Parameters.Add(new Parameter { Name = name, Value = value, Type = type });
            return this;
        }

        public RestRequest AddJsonBody(object body)
        {
            return AddParameter("application/json", JsonSerializer.Serialize(body), ParameterType.RequestBody);
        }
    }
}

namespace RestSharp.Portable.HttpClient
{
    using System.Net.Http;

    public class RestClient
    {
        private static readonly HttpClient Http = new HttpClient();

        public RestClient(string baseUrl)
        {
            BaseUrl = baseUrl;
        }

        public string BaseUrl { get; }

        /// <summary>
        /// Sends the request; a non-success status throws an HttpRequestException naming the code.
        /// </summary>
        public async Task<IRestResponse> Execute(RestRequest request)
        {
            var values = request.Parameters.Where(p => p.Type == ParameterType.GetOrPost)
                .Select(p => new KeyValuePair<string, string>(p.Name, System.Convert.ToString(p.Value, CultureInfo.InvariantCulture))).ToList();
            var body = request.Parameters.FirstOrDefault(p => p.Type == ParameterType.RequestBody);
            var url = string.IsNullOrEmpty(request.Resource) ? BaseUrl : BaseUrl.TrimEnd('/') + "/" + request.Resource;
            var message = new HttpRequestMessage(request.Method == Method.POST ? HttpMethod.Post : HttpMethod.Get, url);

            if (request.Method == Method.GET)
            {
                if (values.Any())
                {
                    message.RequestUri = new System.Uri(url + "?" + string.Join("&", values.Select(v => System.Uri.EscapeDataString(v.Key) + "=" + System.Uri.EscapeDataString(v.Value))));
                }
            }
            else if (body == null)
            {
                message.Content = new FormUrlEncodedContent(values);
            }
            else
            {
                message.Content = new ByteArrayContent(body.Value as byte[] ?? Encoding.UTF8.GetBytes(body.Value.ToString()));
                message.Content.Headers.ContentType = MediaTypeHeaderValue.Parse(body.Name);
            }

            foreach (var header in request.Parameters.Where(p => p.Type == ParameterType.HttpHeader))
            {
                if (header.Name == "Content-Type")
                {
                    message.Content.Headers.ContentType = MediaTypeHeaderValue.Parse(header.Value.ToString());
                }
                else
                {
                    message.Headers.TryAddWithoutValidation(header.Name, header.Value.ToString());
                }
            }

            var response = await Http.SendAsync(message);
            response.EnsureSuccessStatusCode();
            return new RestResponse { StatusCode = response.StatusCode, Content = await response.Content.ReadAsStringAsync() };
        }

        private class RestResponse : IRestResponse
        {
            public string Content { get; set; }

            public HttpStatusCode StatusCode { get; set; }
        }
    }
}
