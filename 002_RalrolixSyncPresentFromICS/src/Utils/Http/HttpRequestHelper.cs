/*
 * Fetches the product list from the address in the ICS_API_URL environment variable and maps the
 * JSON onto nested models: a wrapper holding the products, each with its SKUs. The caller's thread
 * blocks until the reply arrives, and a failed request or unreadable JSON surfaces as an
 * exception.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using Newtonsoft.Json;

namespace HH.Project.Utils.Http
{
    /// <summary>
    /// ICS积分商城接口
    /// </summary>
    public class HttpRequestHelper
    {
        /// <summary>
        /// One client is shared by every call rather than made per request.
        /// </summary>
        private static readonly HttpClient Client = new HttpClient();

        /// <summary>
        /// 获取ICS全部礼品，地址取自环境变量 ICS_API_URL
        /// </summary>
        public static ContentModel QueryProduct()
        {
            string json = Client.GetStringAsync(Environment.GetEnvironmentVariable("ICS_API_URL")).GetAwaiter().GetResult();
            return JsonConvert.DeserializeObject<ContentModel>(json);
        }

        public class ContentModel
        {
            public List<ProductDetailsModel> JsonData { get; set; }
        }

        public class ProductDetailsModel
        {
            public string ProductName { get; set; }
            /// <summary>
            /// 积分价格
            /// </summary>
            public decimal IntegralPrice { get; set; }
            /// <summary>
            /// 1 上架，其它 下架
            /// </summary>
            public int ProductStatus { get; set; }
            public List<ProductSkuModel> List_ProductSku { get; set; }
        }

        public class ProductSkuModel
        {
            public int ProductSkuID { get; set; }
            public string SkuName { get; set; }
            /// <summary>
            /// The stock count is kept as text, as given in the reply.
            /// </summary>
            public string StockCount { get; set; }
        }
    }
}
