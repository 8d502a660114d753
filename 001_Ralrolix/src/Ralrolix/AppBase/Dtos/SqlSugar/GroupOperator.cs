using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System.Runtime.Serialization;

namespace Ralrolix.AppBase.Dtos.SqlSugar
{
    /// <summary>
    ///     组合操作符
    /// </summary>
    [JsonConverter(typeof(StringEnumConverter))]
    public enum GroupOperator
    {
        /// <summary>
        ///     组内条件均为AND
        /// </summary>
        [EnumMember(Value = "AND")]
        And = 0,

        /// <summary>
        ///     组内条件均为OR
        /// </summary>
        [EnumMember(Value = "OR")]
        Or = 1
    }
}
