using System.Net.Http;
using System.Threading.Tasks;

namespace Alvonia.TortaNiaMobile.Helpers
{
    public class ImageHelper
    {
        /// <summary>
        ///     Downloads a school image.
        /// </summary>
        /// <param name="fileName">The image URL.</param>
        /// <param name="schoolId">The school identifier.</param>
        public async Task<byte[]> DownloadSchoolImage(string fileName, int schoolId)
        {
            using (var client = new HttpClient())
            {
                return await client.GetByteArrayAsync(fileName);
            }
        }
    }
}
