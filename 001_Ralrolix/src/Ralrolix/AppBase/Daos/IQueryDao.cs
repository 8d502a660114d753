using Ralrolix.AppBase.Dtos.ResDtos;
using Ralrolix.AppBase.Dtos.SqlSugar;
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Threading.Tasks;

namespace Ralrolix.AppBase.Daos
{
    /// <summary>
    ///     通用查询接口
    /// </summary>
    public interface IQueryDao<TEntity> where TEntity : class
    {
        /// <summary>
        ///  新实例
        /// </summary>
        TEntity DEFAULT { get; }

        /// <summary>
        ///     检查是否存在记录
        /// </summary>
        /// <param name="whereExpression">查询条件表达式</param>
        /// <returns>是否存在</returns>
        Task<bool> ExistsAsync(Expression<Func<TEntity, bool>> whereExpression);

        /// <summary>
        ///     检查是否存在记录
        /// </summary>
        /// <param name="strWhere">
        ///     查询条件，示例："id=@id and name=@name"
        /// </param>
        /// <param name="parms">
        ///     示例：new {id=1,name="test"}
        /// </param>
        /// <returns>是否存在</returns>
        Task<bool> ExistsAsync(string strWhere, object parms = null);

        /// <summary>
        ///     计算记录数
        /// </summary>
        /// <param name="whereExpression">查询条件表达式</param>
        /// <returns>记录数统计值</returns>
        Task<int> CountAsync(Expression<Func<TEntity, bool>> whereExpression);

        /// <summary>
        ///     计算记录数
        /// </summary>
        /// <param name="strWhere">查询条件</param>
        /// <param name="parms">Dapper 语法查询条件--->参数数组</param>
        /// <returns>记录数统计值</returns>
        Task<int> CountAsync(string strWhere, object parms = null);

        /// <summary>
        ///     查询第一个对象实体（指定Where表达式）
        /// </summary>
        /// <param name="whereExpression">where表达式</param>
        /// <returns>查询的对象</returns>
        Task<TEntity> QueryFirstOrDefaultAsync(Expression<Func<TEntity, bool>> whereExpression);

        /// <summary>
        ///     查询第一个对象实体（指定Where条件与参数数组）
        /// </summary>
        /// <param name="strWhere">
        ///     where条件，示例："id=@id and name=@name"
        /// </param>
        /// <param name="parms">
        ///     参数，示例：new {id=1,name="test"}
        /// </param>
        /// <returns>查询的对象</returns>
        Task<TEntity> QueryFirstOrDefaultAsync(string strWhere, object parms = null);

        /// <summary>
        ///     查询指定ID的对象实体
        /// </summary>
        /// <param name="objId">主键ID</param>
        /// <param name="blnUseCache">
        ///     是否适用缓存处理（和只使用第一级缓存的One(id)不同）
        /// </param>
        /// <returns>查询的对象</returns>
        Task<TEntity> QueryByIdAsync(object objId, bool blnUseCache = false);

        /// <summary>
        ///     查询指定ID集合的对象实体
        /// </summary>
        /// <param name="lstIds">主键ID集合</param>
        /// <returns>结果对象列表</returns>
        Task<List<TEntity>> QueryByIDsAsync(object[] lstIds);

        /// <summary>
        ///     查询对象列表（无参表示查询全部数据）
        /// </summary>
        /// <returns>查询的对象列表</returns>
        Task<List<TEntity>> QueryAsync();

        /// <summary>
        ///     查询对象列表（指定Where条件与参数数组以及指定排序字段）
        /// </summary>
        /// <param name="strWhere">where条件（不需要带where关键字，
        /// 如："id=@id and name=@name"）</param>
        /// <param name="parms">得到的Dapper 语法查询条件--->参数数组</param>
        /// <param name="strOrderByFileds">
        ///     排序条件
        ///     （用法：name asc,age desc）
        /// </param>
        /// <returns>查询的对象列表</returns>
        Task<List<TEntity>> QueryAsync(string strWhere, object parms = null,
            string strOrderByFileds = null);

        /// <summary>
        ///     查询对象列表（指定Where表达式以及指定排序字段）
        /// </summary>
        /// <param name="whereExpression">where表达式</param>
        /// <param name="strOrderByFileds">
        ///     排序条件
        ///     （用法：name asc,age desc）
        /// </param>
        /// <returns>查询的对象列表</returns>
        Task<List<TEntity>> QueryAsync(Expression<Func<TEntity, bool>> whereExpression,
            string strOrderByFileds);

        /// <summary>
        ///     查询TOP对象列表（指定Where表达式设定查询TOP N，指定排序字段）
        /// </summary>
        /// <param name="intTop">抓取前N条</param>
        /// <param name="strWhere">
        ///     条件，示例："id=@id and name=@name"
        /// </param>
        /// <param name="parms">
        ///     参数，示例：new {id=1,name="test"}
        /// </param>
        /// <param name="strOrderByFileds">排序字段（可以多个字段）</param>
        /// <returns>查询的对象列表</returns>
        Task<List<TEntity>> QueryAsync(int intTop, string strWhere, object parms = null,
            string strOrderByFileds = null);

        /// <summary>
        ///     查询TOP对象列表（指定Where表达式设定查询TOP N，指定排序字段）
        /// </summary>
        /// <param name="intTop">抓取前N条</param>
        /// <param name="whereExpression">where表达式</param>
        /// <param name="strOrderByFileds">
        ///     排序条件
        ///     （用法：name asc,age desc）
        /// </param>
        /// <returns>查询的对象列表</returns>
        Task<List<TEntity>> QueryAsync(int intTop,
            Expression<Func<TEntity, bool>> whereExpression, string strOrderByFileds);

        /// <summary>
        ///     分页查询（指定Where表达式，指定字段排序字符串）
        /// </summary>
        /// <param name="intPageIndex">当前页码（下标0）</param>
        /// <param name="intPageSize">页大小</param>
        /// <param name="strOrderByFileds">
        ///     排序条件
        ///     （用法：name asc,age desc）
        /// </param>
        /// <returns>分页数据列表</returns>
        Task<PageListDto<TEntity>> QueryAsync(int intPageIndex, int intPageSize, string strOrderByFileds = null);

        /// <summary>
        ///     分页查询（指定Where表达式，指定字段排序字符串）
        /// </summary>
        /// <param name="intPageIndex">当前页码（下标0）</param>
        /// <param name="intPageSize">页大小</param>
        /// <param name="strWhere">
        ///     条件，示例："id=@id and name=@name"
        /// </param>
        /// <param name="parms">
        ///     参数，示例：new {id=1,name="test"}
        /// </param>
        /// <param name="strOrderByFileds">
        ///     排序条件
        ///     （用法：name asc,age desc）
        /// </param>
        /// <returns>分页数据列表</returns>
        Task<PageListDto<TEntity>> QueryAsync(int intPageIndex, int intPageSize, string strWhere, object parms = null,
            string strOrderByFileds = null);

        /// <summary>
        ///     分页查询（指定Where表达式，指定字段排序字符串）
        /// </summary>
        /// <param name="intPageIndex">当前页码（下标0）</param>
        /// <param name="intPageSize">页大小</param>
        /// <param name="whereExpression">where表达式</param>
        /// <param name="strOrderByFileds">
        ///     排序条件
        ///     （用法：name asc,age desc）
        /// </param>
        /// <returns>分页数据列表</returns>
        Task<PageListDto<TEntity>> QueryAsync(int intPageIndex, int intPageSize,
            Expression<Func<TEntity, bool>> whereExpression, string strOrderByFileds = null);

        /// <summary>
        ///     分页查询（指定Where表达式，指定字段排序字符串）
        /// </summary>
        /// <param name="intPageIndex">当前页码（下标0）</param>
        /// <param name="intPageSize">页大小</param>
        /// <param name="searchFilter">查询过滤对象标准filter json</param>
        /// <param name="strOrderByFileds">
        ///     排序条件
        ///     （用法：name asc,age desc）
        /// </param>
        /// <returns>分页数据列表</returns>
        Task<PageListDto<TEntity>> QueryAsync(int intPageIndex, int intPageSize,
            SearchFilter searchFilter, string strOrderByFileds = null);
    }
}
