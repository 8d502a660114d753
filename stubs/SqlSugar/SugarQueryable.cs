// Stand-in for the SqlSugar ORM (not served by NuGet here). Expression conditions are not
// translated to SQL: they are applied to the fetched rows in memory, before counting and paging.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Threading.Tasks;
using Dapper;

namespace SqlSugar
{
    /// <summary>
    /// A query on one entity's table, built up call by call.
    /// </summary>
    public interface ISugarQueryable<T>
    {
        ISugarQueryable<T> WhereIF(bool isWhere, string whereString, object parameters = null);
        ISugarQueryable<T> WhereIF(bool isWhere, Expression<Func<T, bool>> expression);
        ISugarQueryable<T> OrderByIF(bool isOrderBy, string orderByFields);
        ISugarQueryable<T> Take(int num);
        ISugarQueryable<T> In<TKey>(List<TKey> pkValues);
        ISugarQueryable<T> WithCacheIF(bool isCache);
        Task<bool> AnyAsync();
        Task<bool> AnyAsync(Expression<Func<T, bool>> expression);
        Task<int> CountAsync();
        Task<int> CountAsync(Expression<Func<T, bool>> expression);
        Task<T> FirstAsync();
        Task<T> FirstAsync(Expression<Func<T, bool>> expression);
        Task<T> InSingleAsync(object pkValue);
        Task<List<T>> ToListAsync();
        Task<List<T>> ToPageListAsync(int pageIndex, int pageSize);
        Task<List<T>> ToPageListAsync(int pageIndex, int pageSize, RefAsync<int> totalNumber);
    }

    internal class SugarQueryable<T> : ISugarQueryable<T> where T : class
    {
        private readonly SqlSugarClient _client;
        private readonly List<string> _wheres = new List<string>();
        private readonly Dictionary<string, object> _parameters = new Dictionary<string, object>();
        private readonly List<Func<T, bool>> _predicates = new List<Func<T, bool>>();
        private string _orderBy;
        private int? _take;
        private bool _useCache;

        public SugarQueryable(SqlSugarClient client)
        {
            _client = client;
        }

        public ISugarQueryable<T> WhereIF(bool isWhere, string whereString, object parameters = null)
        {
            if (isWhere)
            {
                _wheres.Add(whereString);
                IEnumerable<KeyValuePair<string, object>> pairs = parameters as IEnumerable<KeyValuePair<string, object>>
                    ?? parameters?.GetType().GetProperties().Select(p => new KeyValuePair<string, object>(p.Name, p.GetValue(parameters)));
                foreach (var pair in pairs ?? Enumerable.Empty<KeyValuePair<string, object>>())
                {
                    _parameters[pair.Key.TrimStart('@', ':')] = pair.Value;
                }
            }
            return this;
        }

        public ISugarQueryable<T> WhereIF(bool isWhere, Expression<Func<T, bool>> expression)
        {
            if (isWhere)
            {
                _predicates.Add(expression.Compile());
            }
            return this;
        }

        public ISugarQueryable<T> OrderByIF(bool isOrderBy, string orderByFields)
        {
            if (isOrderBy)
            {
                _orderBy = orderByFields;
            }
            return this;
        }

        public ISugarQueryable<T> Take(int num)
        {
            _take = num;
            return this;
        }

        public ISugarQueryable<T> In<TKey>(List<TKey> pkValues)
        {
            PropertyInfo key = PrimaryKey();
            Array values = Array.CreateInstance(key.PropertyType, pkValues.Count);
            for (int i = 0; i < pkValues.Count; i++)
            {
                values.SetValue(Convert.ChangeType(pkValues[i], key.PropertyType), i);
            }
            return WhereIF(true, _client.Name(key.Name) + " = ANY(@__pks)", new Dictionary<string, object> { { "__pks", values } });
        }

        public ISugarQueryable<T> WithCacheIF(bool isCache)
        {
            _useCache = isCache;
            return this;
        }

        public async Task<bool> AnyAsync() => await CountAsync() > 0;

        public Task<bool> AnyAsync(Expression<Func<T, bool>> expression) => WhereIF(true, expression).AnyAsync();

        public async Task<int> CountAsync()
        {
            // Counting with expression conditions loads and filters every matching row in memory
            // here, where SqlSugar sends one COUNT query with the condition translated to SQL.
            if (_predicates.Count > 0)
            {
                return (await FetchAsync(0, null)).Count;
            }
            string sql = "SELECT COUNT(*)" + From();
            return (int)await _client.RunAsync(c => c.ExecuteScalarAsync<long>(sql, new DynamicParameters(_parameters)));
        }

        public Task<int> CountAsync(Expression<Func<T, bool>> expression) => WhereIF(true, expression).CountAsync();

        public async Task<T> FirstAsync() => (await FetchAsync(0, 1)).FirstOrDefault();

        public Task<T> FirstAsync(Expression<Func<T, bool>> expression) => WhereIF(true, expression).FirstAsync();

        public Task<T> InSingleAsync(object pkValue)
        {
            PropertyInfo key = PrimaryKey();
            object value = Convert.ChangeType(pkValue, key.PropertyType);
            return WhereIF(true, _client.Name(key.Name) + " = @__pk", new Dictionary<string, object> { { "__pk", value } }).FirstAsync();
        }

        public Task<List<T>> ToListAsync() => FetchAsync(0, _take);

        public Task<List<T>> ToPageListAsync(int pageIndex, int pageSize) =>
            FetchAsync(Math.Max(pageIndex - 1, 0) * pageSize, pageSize);

        public async Task<List<T>> ToPageListAsync(int pageIndex, int pageSize, RefAsync<int> totalNumber)
        {
            totalNumber.Value = await CountAsync();
            return await ToPageListAsync(pageIndex, pageSize);
        }

        private string From()
        {
            SugarTable table = typeof(T).GetCustomAttribute<SugarTable>(true);
            string sql = " FROM " + _client.Name(table?.TableName ?? typeof(T).Name);
            if (_wheres.Count > 0)
            {
                sql += " WHERE " + string.Join(" AND ", _wheres.Select(w => "(" + w + ")"));
            }
            return sql;
        }

        private PropertyInfo PrimaryKey() =>
            typeof(T).GetProperties().FirstOrDefault(p => p.GetCustomAttribute<SugarColumn>()?.IsPrimaryKey == true)
            ?? throw new InvalidOperationException(typeof(T).Name + " has no [SugarColumn(IsPrimaryKey = true)] property");

        /// <summary>
        /// Rows in order; the page goes to SQL unless expression conditions must filter first.
        /// </summary>
        private async Task<List<T>> FetchAsync(int skip, int? take)
        {
            string sql = "SELECT *" + From() + (string.IsNullOrEmpty(_orderBy) ? "" : " ORDER BY " + _orderBy);
            if (_predicates.Count == 0)
            {
                sql += (take.HasValue ? " LIMIT " + take.Value : "") + (skip > 0 ? " OFFSET " + skip : "");
            }
            string cacheKey = _useCache
                ? typeof(T).FullName + "|" + sql + "|" + string.Join("|", _parameters.Select(p => p.Key + "=" + p.Value))
                : null;
            List<T> rows = cacheKey != null && _client.Cache.TryGetValue(cacheKey, out object cached) ? (List<T>)cached : null;
            if (rows == null)
            {
                rows = (await _client.RunAsync(c => c.QueryAsync<T>(sql, new DynamicParameters(_parameters)))).ToList();
                if (cacheKey != null)
                {
                    _client.Cache[cacheKey] = rows;
                }
            }
            if (_predicates.Count > 0)
            {
                rows = rows.Where(r => _predicates.All(p => p(r))).Skip(skip).Take(take ?? int.MaxValue).ToList();
            }
            return rows;
        }
    }
}
