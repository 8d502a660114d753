using System.Runtime.Serialization;

namespace Ralrolix.AppBase.Dtos.SqlSugar
{
    /// <summary>
    ///     比较模式
    /// </summary>
    public enum CompareMode : byte
    {
        /// <summary>
        /// 由grid控件的多字段搜索框切换
        /// </summary>
        Normal=0,
        /// <summary>
        ///     等于
        /// </summary>
        [EnumMember(Value = "eq")]
        Equal = 1,

        /// <summary>
        ///     不等于
        /// </summary>
        [EnumMember(Value = "ne")]
        NotEqual = 2,

        /// <summary>
        ///     小于
        /// </summary>
        [EnumMember(Value = "lt")]
        Less = 3,

        /// <summary>
        ///     小于或等于
        /// </summary>
        [EnumMember(Value = "le")]
        LessOrEqual = 4,

        /// <summary>
        ///     大于
        /// </summary>
        [EnumMember(Value = "gt")]
        Greater = 5,

        /// <summary>
        ///     大于或等于
        /// </summary>
        [EnumMember(Value = "ge")]
        GreaterOrEqual = 6,

        /// <summary>
        ///     开始于
        /// </summary>
        [EnumMember(Value = "bw")]
        StartWith = 7,

        /// <summary>
        ///     不开始于
        /// </summary>
        [EnumMember(Value = "bn")]
        NotStartWith = 8,

        /// <summary>
        ///     属于范围（in array，不需要Param）
        /// </summary>
        [EnumMember(Value = "in")]
        InArray = 9,

        /// <summary>
        ///     不属于范围（not in array，不需要Param）
        /// </summary>
        [EnumMember(Value = "ni")]
        NotInArray = 10,

        /// <summary>
        ///     结束于
        /// </summary>
        [EnumMember(Value = "ew")]
        EndWith = 11,

        /// <summary>
        ///     不结束于
        /// </summary>
        [EnumMember(Value = "en")]
        NotEndWidth = 12,

        /// <summary>
        ///     包含
        /// </summary>
        [EnumMember(Value = "cn")]
        Contain = 13,

        /// <summary>
        ///     不包含
        /// </summary>
        [EnumMember(Value = "nc")]
        NotContain = 14,

        /// <summary>
        ///     为空值（不需要Param）
        /// </summary>
        [EnumMember(Value = "nu")]
        IsNULL = 15,

        /// <summary>
        ///     不为空值（不需要Param）
        /// </summary>
        [EnumMember(Value = "nn")]
        IsNotNull = 16
    }
}
