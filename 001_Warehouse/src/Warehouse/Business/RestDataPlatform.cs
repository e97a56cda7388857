using System;
using System.Net.Http;
using System.Threading.Tasks;

namespace Warehouse.Business
{
    /// <summary>
    /// Calls to the loyalty (points) web service whose addresses a sale or order carries
    /// (the _POINTS_URI / _POINTS_REDEEM_URI properties).
    /// </summary>
    public static class RestDataPlatform
    {
        private static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };

        /// <summary>
        /// Requests <paramref name="uri"/> with GET and gives back the response body; a response
        /// that is not a success throws HttpRequestException.
        /// </summary>
        public static async Task<string> GetAsync(Uri uri)
        {
            using (HttpResponseMessage response = await client.GetAsync(uri).ConfigureAwait(false))
            {
                response.EnsureSuccessStatusCode();
                return await response.Content.ReadAsStringAsync().ConfigureAwait(false);
            }
        }
    }
}
