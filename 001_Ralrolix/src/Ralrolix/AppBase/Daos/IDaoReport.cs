using Ralrolix.AppBase.Dtos.ResDtos;
using Ralrolix.AppBase.Dtos.SqlSugar;
using System.Linq.Expressions;
using System.Threading.Tasks;

namespace Ralrolix.AppBase.Daos
{
    /// <summary>
    ///     常用报表查询Dao
    /// </summary>
    public interface IDaoReport<TEntity> where TEntity : class
    {
        /// <summary>
        ///     分页查询（指定Where表达式，指定字段排序字符串）
        /// </summary>
        /// <param name="intPageIndex">页码（下标0）</param>
        /// <param name="intPageSize">页大小</param>
        /// <param name="searchFilter">查询过滤对象 标准form json</param>
        /// <param name="strOrderByFileds">
        ///     排序条件
        ///     （用法：name asc,age desc）
        /// </param>
        /// <returns>分页数据列表</returns>
        Task<PageListDto<TEntity>> QueryAsync(
            int intPageIndex = 1,
            int intPageSize = 20,
            SearchFilter searchFilter = null,
            string strOrderByFileds = null);
    }
}
