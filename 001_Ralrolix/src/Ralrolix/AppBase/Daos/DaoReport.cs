/*
 * Runs one paged query for an entity between two hooks that a subclass supplies. QueryAsync calls
 * QueryBefore, and only when it returns true does it count the matching rows and fetch the
 * requested page. It then calls QueryAfter whether or not the page was fetched, and returns null
 * when QueryBefore returned false. Auto-closing of connections is switched off for the whole run
 * and put back afterwards.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Threading.Tasks;
using Ralrolix.AppBase.Dtos.ResDtos;
using Ralrolix.AppBase.Dtos.SqlSugar;
using Ralrolix.AppBase.Extensions;
using SqlSugar;

namespace Ralrolix.AppBase.Daos
{
    public abstract class DaoReport<TEntity> : DaoBase, IDaoReport<TEntity>
        where TEntity : class
    {
        protected abstract Task<bool> QueryBefore();

        protected abstract Task QueryAfter();

        protected DaoReport(ISqlSugarClient db) : base(db)
        {
        }

        public async Task<PageListDto<TEntity>> QueryAsync(
            int intPageIndex = 1, int intPageSize = 20, SearchFilter searchFilter = default(SearchFilter), string strOrderByFileds = default(string))
        {
            bool isAutoCloseConnection = SugarClient.CurrentConnectionConfig.IsAutoCloseConnection;
            PageListDto<TEntity> result = default(PageListDto<TEntity>);
            // Keeps the connection open across the hooks and both queries, so they share one open
            // connection rather than opening one each.
            SugarClient.CurrentConnectionConfig.IsAutoCloseConnection = false;
            try
            {
                if (await QueryBefore())
                {
                    // With a filter, the total comes from a separate CountAsync on the same where
                    // clause. Without one, ToPageListAsync fills totalCount through its RefAsync
                    // argument.
                    RefAsync<int> totalCount = 0;
                    List<TEntity> list;
                    if (searchFilter != null)
                    {
                        // An empty where string from ToSQL leaves the query unfiltered. Page
                        // numbers start at 1, so page 3 with a page size of 20 holds rows 41 to
                        // 60.
                        string strWhere = searchFilter.ToSQL<TEntity>(out Dictionary<string, object> parms);
                        totalCount = await SugarClient.Queryable<TEntity>()
                               .WhereIF(strWhere.IsNotNullOrEmpty(), strWhere, parms)
                               .CountAsync();

                        list = await SugarClient.Queryable<TEntity>()
                               .WhereIF(strWhere.IsNotNullOrEmpty(), strWhere, parms)
                               .OrderByIF(strOrderByFileds.IsNotNullOrEmpty(), strOrderByFileds)
                               .ToPageListAsync(intPageIndex, intPageSize);
                    }
                    else
                    {
                        list = await SugarClient.Queryable<TEntity>()
                               .OrderByIF(strOrderByFileds.IsNotNullOrEmpty(), strOrderByFileds)
                               .ToPageListAsync(intPageIndex, intPageSize, totalCount);
                    }

                    result = new PageListDto<TEntity>()
                    {
                        TotalItemCount = totalCount,
                        PageNumber = intPageIndex,
                        PageSize = intPageSize,
                        Data = list
                    };
                }
                await QueryAfter();
            }
            finally
            {
                // Puts back the caller's setting even when a hook or a query throws, since the
                // config belongs to the client, which outlives this call.
                SugarClient.CurrentConnectionConfig.IsAutoCloseConnection = isAutoCloseConnection;
            }
            return result;
        }
    }
}
