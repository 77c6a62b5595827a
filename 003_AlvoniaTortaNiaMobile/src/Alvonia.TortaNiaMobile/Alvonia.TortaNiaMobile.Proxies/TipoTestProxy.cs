/*
 * Requests a list of Tipo records by POSTing a fixed urlencoded text body to BaseProxy's BaseUrl.
 * Returns the parsed sequence, or an empty array when the call does not succeed.
 */
namespace Alvonia.TortaNiaMobile.Proxies
{
    using Alvonia.TortaNiaMobile.Commons.Interfaces.Proxies;
    using Alvonia.TortaNiaMobile.Models;
    using RestSharp.Portable;
    using System;
    using System.Collections.Generic;
    using System.Text;

    using System.Threading.Tasks;

    /// <summary>
    /// T is the bare sequence rather than a ResponseModel, so the reply must be a top-level JSON
    /// array.
    /// </summary>
    public class TipoTestProxy : BaseProxy<IEnumerable<Tipo>>, ITipoTestProxy
    {
        /// <summary>
        /// Requests the types.
        /// </summary>
        /// <returns></returns>
        public async Task<IEnumerable<Tipo>> RequestTypes()
        {

            return await Task<IEnumerable<Tipo>>.Factory.StartNew(() =>
            {
                UTF8Encoding encoding = new UTF8Encoding();
                string postData = "accion=GetTipo&agent=<AGENT_KEY>&usl=<USER_NAME>&usp=<PASSWORD>";
                encoding.GetBytes(postData);

                try
                {
                    InitializeProxy(Method.POST);

                    this.Resource = "";

                    this.Request.AddHeader("Content-Type", "application/x-www-form-urlencoded");
                    // The postData text is sent as UTF-8 bytes in the raw request body.
                    this.Request.AddParameter("application/x-www-form-urlencoded", encoding.GetBytes(postData), ParameterType.RequestBody);

                    this.ExecuteRequest();
                }
                catch (Exception)
                {
                }

                // Exceptions from building or sending are swallowed above. This check then reads
                // IsSuccess as it was before the failure, which is false on a new instance.
                if (!IsSuccess)
                {
                    return new Tipo[0];
                }

                return this.TransferObject;
            });
        }
    }
}
