using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace Ralrolix.AppBase.Dtos.SqlSugar
{
    /// <summary>
    ///     grid控件的一条过滤条件：字段、比较模式、值
    /// </summary>
    public class SearchRule
    {
        /// <summary>
        ///     字段（实体的属性名）
        /// </summary>
        public string Field { get; set; }

        /// <summary>
        ///     比较模式（CompareMode的代码，如 eq、cn）
        /// </summary>
        [JsonConverter(typeof(StringEnumConverter))]
        public CompareMode Op { get; set; }

        /// <summary>
        ///     值（in、ni 为逗号分隔的列表）
        /// </summary>
        public string Data { get; set; }
    }
}
