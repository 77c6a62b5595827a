/*
 * Downloads a whole file into memory as a byte array, using a new HttpClient on each call.
 */
using System.Net.Http;
using System.Threading.Tasks;

namespace Alvonia.TortaNiaMobile.Helpers
{
    public class VideoHelper
    {
        /// <summary>
        ///     Downloads a message video.
        /// </summary>
        public async Task<byte[]> DownloadVideo(string url)
        {
            using (var client = new HttpClient())
            {
                // A status that is not a success code surfaces as an HttpRequestException from the
                // awaited task.
                return await client.GetByteArrayAsync(url);
            }
        }
    }
}
