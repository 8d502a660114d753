/*
 * Calls an HTTP gateway with form-encoded POST requests signed by HMAC-SHA256. CallApi, the only
 * public entry, joins the server address to the api path. getHeaders builds a fresh timestamp,
 * nonce and signature from the key pair given to the constructor. callApi then sends the request
 * with those headers and returns the response body as text.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;
using Flurl.Http;

namespace AppBase
{
    public class BucBase
    {
        /// <summary>
        /// Concatenated directly with the api path in CallApi, with no separator added, so the
        /// server value must end in a slash or the api path must begin with one.
        /// </summary>
        private static readonly string API_SERVER = Environment.GetEnvironmentVariable("BUC_API_SERVER") ?? "https://s-api.alibaba-inc.com/";
        private const string API_VERSION = "1.0";
        private string _apiKey = "";
        private string _apiSecret = "";
        public BucBase(string apiKey, string apiSecret)
        {
            this._apiKey = apiKey;
            this._apiSecret = apiSecret;
        }
        private string getSignature(string timestamp, string nonce, string uri, string parms)
        {
            // The signed text is the method, timestamp, nonce, api path (not the full URL) and
            // parameter string, one per line. The secret is used as a UTF-8 key, and the hash is
            // returned as base64.
            var bytes = Encoding.UTF8.GetBytes("POST\n" + timestamp + "\n" + nonce + "\n" + uri + "\n" + parms);
            HMACSHA256 hmac = new HMACSHA256();
            hmac.Key = Encoding.UTF8.GetBytes(_apiSecret);
            using (hmac)
            {
                return Convert.ToBase64String(hmac.ComputeHash(bytes));
            }
        }
        private Dictionary<String, String> getHeaders(string api, SortedDictionary<String, String> parms)
        {
            var timestamp = DateTime.Now.ToString("yyyy-M-dTH:m:s.fffzzz");
            // The nonce is the current tick count followed by a random number from 1000 to 9998,
            // because GetInt32's upper bound is exclusive.
            var nonce = DateTime.Now.Ticks.ToString() + RandomNumberGenerator.GetInt32(1000, 9999).ToString();
            // Pairs come out in the SortedDictionary's key order and are joined without encoding,
            // so {b:2, a:1} is signed as a=1&b=2. The body that callApi sends is URL-encoded from
            // the same dictionary.
            var pstr = parms.Select(s => { return s.Key + "=" + s.Value; });
            var signature = this.getSignature(timestamp, nonce, api, string.Join('&', pstr));
            return new Dictionary<String, String>{
                        {"X-Hmac-Auth-Timestamp",timestamp},
                        {"X-Hmac-Auth-Version",API_VERSION},
                        {"X-Hmac-Auth-Nonce",nonce},
                        {"apiKey",_apiKey},
                        {"X-Hmac-Auth-Signature",signature}
                        };
        }
        /// <summary>
        /// 调用
        /// </summary>
        private async Task<String> callApi(String url, IDictionary<String, String> parms, Dictionary<string, string> headerAry)
        {

            try
            {
                var req = new FlurlRequest(url);
                foreach (var item in headerAry)
                {
                    req.WithHeader(item.Key, item.Value);
                }
                var res = await req.PostUrlEncodedAsync(parms);
                return await res.GetStringAsync();
            }
            catch (FlurlHttpException ex)
            {
                // An HTTP error status returns the gateway's error body; a call that got no answer
                // (network failure, timeout) throws, as does any other exception.
                var resData = await ex.GetResponseStringAsync();
                Console.WriteLine(ex.Message);
                if (ex.StatusCode == null)
                {
                    throw;
                }
                return resData;
            }
        }
        public Task<String> CallApi(String api, SortedDictionary<String, String> parms)
        {
            var url = API_SERVER + api;
            var headerAry = this.getHeaders(api, parms);
            return this.callApi(url, parms, headerAry);

        }
    }
}
