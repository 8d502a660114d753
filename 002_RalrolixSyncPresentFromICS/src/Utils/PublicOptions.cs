/*
 * Wraps three form operations of a platform reached through BucBase: reading a page of a form's
 * instances, adding one and updating one. Each public method builds a sorted parameter map, and
 * CallApi adds the app type, system token and user id from AllCore before a blocking call. Add and
 * Update then read the reply's success flag, and a reply that is not JSON counts as failure.
 */
using System.Collections.Generic;
using AppBase;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace HH.Project.Utils
{
    /// <summary>
    /// 宜搭表单操作，经网关（BucBase）调用
    /// </summary>
    public static class PublicOptions
    {
        /// <summary>
        /// 分页查询表单实例，返回平台的JSON原文
        /// </summary>
        public static string GetListDetails(string formUuid, string currentPage, string pageSize) =>
            CallApi("yida_vpc/form/searchFormDatas.json", new SortedDictionary<string, string>
            {
                { "formUuid", formUuid }, { "currentPage", currentPage }, { "pageSize", pageSize }
            });

        /// <summary>
        /// 新增表单实例，返回formInstId，失败返回""
        /// </summary>
        public static string Add(string formUuid, Dictionary<string, string> formData)
        {
            // The form fields travel as one JSON string inside a single parameter.
            JObject answer = Answer(CallApi("yida_vpc/form/saveFormData.json", new SortedDictionary<string, string>
            {
                { "formUuid", formUuid }, { "formDataJson", JsonConvert.SerializeObject(formData) }
            }));
            // A reply of {"success":true,"result":"X"} gives "X"; a false flag, or a null answer
            // from a reply that is not JSON, gives "".
            return answer?.Value<bool>("success") == true ? answer.Value<string>("result") : "";
        }

        /// <summary>
        /// 更新表单实例的字段，返回是否成功
        /// </summary>
        public static bool Update(string formInstId, Dictionary<string, string> formData)
        {
            JObject answer = Answer(CallApi("yida_vpc/form/updateFormData.json", new SortedDictionary<string, string>
            {
                { "formInstId", formInstId }, { "updateFormDataJson", JsonConvert.SerializeObject(formData) }
            }));
            return answer?.Value<bool>("success") == true;
        }

        private static string CallApi(string api, SortedDictionary<string, string> parms)
        {
            // The shared credentials are added here, so each public method supplies only its own
            // fields. No key can clash, because every map is newly built without these keys.
            parms.Add("appType", AllCore.appType);
            parms.Add("systemToken", AllCore.systemToken);
            parms.Add("userId", AllCore.userid);
            // A new BucBase is made for each call, and the async call is awaited synchronously.
            return new BucBase(AllCore.apiKey, AllCore.apiSecret).CallApi(api, parms).GetAwaiter().GetResult();
        }

        /// <summary>
        /// The platform's answer, or null when the reply is not JSON, such as an empty or plain-text error body.
        /// </summary>
        private static JObject Answer(string text)
        {
            try
            {
                return JsonConvert.DeserializeObject<JObject>(text);
            }
            catch (JsonException)
            {
                return null;
            }
        }
    }
}
