/*
 * Contract for an asynchronous request that yields a sequence of Tipo models.
 */
namespace Alvonia.TortaNiaMobile.Commons.Interfaces.Proxies
{
    using System.Collections.Generic;
    using System.Threading.Tasks;
    using Alvonia.TortaNiaMobile.Models;

    public interface ITipoTestProxy
    {
        /// <summary>
        /// Requests the types.
        /// </summary>
        /// <returns></returns>
        Task<IEnumerable<Tipo>> RequestTypes();
    }
}
