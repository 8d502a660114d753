using System.Collections.Generic;

namespace Ralrolix.AppBase.Dtos.ResDtos
{
    /// <summary>
    ///     分页数据
    /// </summary>
    public class PageListDto<T>
    {
        /// <summary>
        ///     符合条件的总条数
        /// </summary>
        public int TotalItemCount { get; set; }

        /// <summary>
        ///     页码（下标1）
        /// </summary>
        public int PageNumber { get; set; }

        /// <summary>
        ///     页大小
        /// </summary>
        public int PageSize { get; set; }

        /// <summary>
        ///     本页数据
        /// </summary>
        public List<T> Data { get; set; }
    }
}
