/*
 * Gives a typed entity a set of read-only queries over the client it is given: existence checks,
 * counts, first match, lookup by primary key, lists with optional filter, ordering and top-n
 * limit, and pages with a total count. Each query starts from a fresh Queryable. String filters
 * and orderings are applied only when non-empty, so a null or empty argument means no filter or no
 * ordering. UseDatabase takes its name from the entity's SugarTable attribute.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Threading.Tasks;
using Ralrolix.AppBase.Dtos.ResDtos;
using Ralrolix.AppBase.Dtos.SqlSugar;
using Ralrolix.AppBase.Extensions;
using SqlSugar;

namespace Ralrolix.AppBase.Daos
{
    public abstract class QueryDao<TEntity> : DaoBase, IQueryDao<TEntity>
        where TEntity : class
    {
        /// <summary>
        /// Always null, since TEntity is constrained to a class.
        /// </summary>
        public TEntity DEFAULT => default;

        protected override string UseDatabase
        {
            get
            {
                // Only an attribute whose runtime type is exactly SugarTable counts, and inherit
                // set to true also searches the entity's base classes.
                object attribute = typeof(TEntity)
                                      .GetTypeInfo()
                                      .GetCustomAttributes(typeof(SugarTable), true)
                                      .FirstOrDefault(x => x.GetType() == typeof(SugarTable));
                if (attribute is SugarTable sugarTable && !string.IsNullOrEmpty(sugarTable.TableDescription))
                {
                    // TableDescription doubles as the database name, so a description of Report
                    // yields report. Without one, the lowered MainDB setting is used, which is the
                    // same value AllCore.SqlContext uses as its ConfigId.
                    return sugarTable.TableDescription.ToLower();
                }

                return AppSettings.MainDB.ToLower();
            }
        }

        /// <summary>
        /// Builds a new queryable on every access, so conditions added in one call never carry into
        /// another.
        /// </summary>
        protected ISugarQueryable<TEntity> Queryable => SugarClient.Queryable<TEntity>();

        protected QueryDao(ISqlSugarClient db) : base(db)
        {
        }

        public Task<bool> ExistsAsync(
            Expression<Func<TEntity, bool>> whereExpression
            ) => Queryable.AnyAsync(whereExpression);

        public Task<bool> ExistsAsync(
            string strWhere, object parms = null
            ) => Queryable.WhereIF(strWhere.IsNotNullOrEmpty(), strWhere, parms).AnyAsync();

        public Task<int> CountAsync(Expression<Func<TEntity, bool>> whereExpression) => Queryable.CountAsync(whereExpression);

        public Task<int> CountAsync(string strWhere, object parms = null) => Queryable.WhereIF(strWhere.IsNotNullOrEmpty(), strWhere, parms).CountAsync();

        public Task<TEntity> QueryFirstOrDefaultAsync(Expression<Func<TEntity, bool>> whereExpression) => Queryable.FirstAsync(whereExpression);

        public Task<TEntity> QueryFirstOrDefaultAsync(string strWhere, object parms = null) => Queryable.WhereIF(strWhere.IsNotNullOrEmpty(), strWhere, parms).FirstAsync();

        public Task<TEntity> QueryByIdAsync(
            object pkValue,
            bool blnUseCache = false
            ) => Queryable.WithCacheIF(blnUseCache).InSingleAsync(pkValue);

        /// <summary>
        /// pkValues must not be null, because ToList throws on a null source.
        /// </summary>
        public Task<List<TEntity>> QueryByIDsAsync(object[] pkValues) => Queryable.In(pkValues.ToList()).ToListAsync();

        public Task<List<TEntity>> QueryAsync() => Queryable.ToListAsync();

        public Task<List<TEntity>> QueryAsync(
            string strWhere, object parms = null, string strOrderByFileds = null
            ) => Queryable.WhereIF(strWhere.IsNotNullOrEmpty(), strWhere, parms)
          .OrderByIF(strOrderByFileds.IsNotNullOrEmpty(), strOrderByFileds)
          .ToListAsync();

        public Task<List<TEntity>> QueryAsync(
            Expression<Func<TEntity, bool>> whereExpression, string strOrderByFileds = null
            ) => Queryable.WhereIF(whereExpression != null, whereExpression)
          .OrderByIF(strOrderByFileds.IsNotNullOrEmpty(), strOrderByFileds)
          .ToListAsync();

        /// <summary>
        /// Take applies after ordering, so an intTop of 5 with an order string returns the first
        /// five rows in that order. Without an order, the five are whichever rows the database
        /// returns first.
        /// </summary>
        public Task<List<TEntity>> QueryAsync(
            int intTop, string strWhere, object parms = null, string strOrderByFileds = null
            ) => Queryable.WhereIF(strWhere.IsNotNullOrEmpty(), strWhere, parms)
          .OrderByIF(strOrderByFileds.IsNotNullOrEmpty(), strOrderByFileds)
          .Take(intTop)
          .ToListAsync();

        public Task<List<TEntity>> QueryAsync(
            int intTop, Expression<Func<TEntity, bool>> whereExpression, string strOrderByFileds
            ) => Queryable.WhereIF(whereExpression != null, whereExpression)
          .OrderByIF(strOrderByFileds.IsNotNullOrEmpty(), strOrderByFileds)
          .Take(intTop)
          .ToListAsync();

        /// <summary>
        /// The count and the page are two separate queries, so rows that change between them can
        /// make TotalItemCount differ from what the pages hold. The count ignores ordering, and
        /// intPageIndex is 1-based.
        /// </summary>
        public async Task<PageListDto<TEntity>> QueryAsync(
            int intPageIndex, int intPageSize, string strOrderByFileds = null
            )
        {
            int totalCount = await Queryable.CountAsync();
            List<TEntity> list = await Queryable.OrderByIF(!string.IsNullOrEmpty(strOrderByFileds), strOrderByFileds)
                                     .ToPageListAsync(intPageIndex, intPageSize);

            return new PageListDto<TEntity>()
            {
                TotalItemCount = totalCount,
                PageNumber = intPageIndex,
                PageSize = intPageSize,
                Data = list
            };
        }

        public async Task<PageListDto<TEntity>> QueryAsync(
            int intPageIndex, int intPageSize, string strWhere, object parms = null, string strOrderByFileds = null
            )
        {
            // The same filtered query feeds both the count and the page, so the total is the
            // number of rows matching strWhere, not the size of the whole table.
            ISugarQueryable<TEntity> query = Queryable.WhereIF(strWhere.IsNotNullOrEmpty(), strWhere, parms);
            int totalCount = await query.CountAsync();
            List<TEntity> list = await query.OrderByIF(!string.IsNullOrEmpty(strOrderByFileds), strOrderByFileds)
                                     .ToPageListAsync(intPageIndex, intPageSize);

            return new PageListDto<TEntity>()
            {
                TotalItemCount = totalCount,
                PageNumber = intPageIndex,
                PageSize = intPageSize,
                Data = list
            };
        }

        public async Task<PageListDto<TEntity>> QueryAsync(
            int intPageIndex, int intPageSize, Expression<Func<TEntity, bool>> whereExpression, string strOrderByFileds = null
            )
        {
            // A null whereExpression leaves the query unfiltered, which makes this the same as the
            // overload without a filter.
            ISugarQueryable<TEntity> query = Queryable.WhereIF(whereExpression != null, whereExpression);
            int totalCount = await query.CountAsync();
            List<TEntity> list = await query.OrderByIF(!string.IsNullOrEmpty(strOrderByFileds), strOrderByFileds)
                                     .ToPageListAsync(intPageIndex, intPageSize);

            return new PageListDto<TEntity>()
            {
                TotalItemCount = totalCount,
                PageNumber = intPageIndex,
                PageSize = intPageSize,
                Data = list
            };
        }

        public Task<PageListDto<TEntity>> QueryAsync(
            int intPageIndex, int intPageSize, SearchFilter searchFilter, string strOrderByFileds = null
            )
        {
            // ToSQL turns the filter into a where string with named parameters in parms, which the
            // string overload above then runs. Unlike DaoReport.QueryAsync, there is no null check
            // on searchFilter before the call.
            string strWhere = searchFilter.ToSQL<TEntity>(out Dictionary<string, object> parms);
            return QueryAsync(intPageIndex, intPageSize, strWhere, parms, strOrderByFileds);
        }

    }
}
