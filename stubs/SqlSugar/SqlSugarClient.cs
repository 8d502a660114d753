// Stand-in for the SqlSugar ORM (not served by NuGet here): only the members this project calls,
// doing real SQL on PostgreSQL through Npgsql.
using System;
using System.Collections.Concurrent;
using System.Threading;
using System.Threading.Tasks;
using Npgsql;

namespace SqlSugar
{
    /// <summary>
    /// Database kinds; the stand-in speaks PostgreSQL only.
    /// </summary>
    public enum DbType
    {
        PostgreSQL
    }

    /// <summary>
    /// Where primary keys are read from.
    /// </summary>
    public enum InitKeyType
    {
        Attribute
    }

    /// <summary>
    /// Extra settings of a connection.
    /// </summary>
    public class ConnMoreSettings
    {
        /// <summary>
        /// True lower-cases table and column names; false sends them as written.
        /// </summary>
        public bool PgSqlIsAutoToLower { get; set; } = true;
    }

    /// <summary>
    /// One database connection's settings.
    /// </summary>
    public class ConnectionConfig
    {
        public object ConfigId { get; set; }
        public string ConnectionString { get; set; }
        public DbType DbType { get; set; }
        private bool _isAutoCloseConnection;
        /// <summary>
        /// True opens and closes a connection for each call; false keeps one open across calls,
        /// closed when this is set back to true.
        /// </summary>
        public bool IsAutoCloseConnection
        {
            get => _isAutoCloseConnection;
            set
            {
                _isAutoCloseConnection = value;
                if (value)
                {
                    AutoCloseOn?.Invoke();
                }
            }
        }
        public InitKeyType InitKeyType { get; set; }
        public ConnMoreSettings MoreSettings { get; set; }

        /// <summary>
        /// Closes the connection that the client of this config keeps open.
        /// </summary>
        internal Action AutoCloseOn { get; set; }

        internal ConnectionConfig Copy() => (ConnectionConfig)MemberwiseClone();
    }

    /// <summary>
    /// The client's view of its connections by config id.
    /// </summary>
    public interface ITenant
    {
        ISqlSugarClient GetConnection(object configId);
    }

    /// <summary>
    /// A database client.
    /// </summary>
    public interface ISqlSugarClient
    {
        ConnectionConfig CurrentConnectionConfig { get; set; }
        ISugarQueryable<T> Queryable<T>() where T : class;
        ITenant AsTenant();
    }

    /// <summary>
    /// Client over one PostgreSQL connection config.
    /// </summary>
    public class SqlSugarClient : ISqlSugarClient, ITenant
    {
        private NpgsqlConnection _connection;

        /// <summary>
        /// Rows of lookups made with WithCacheIF(true), by SQL text and parameter values.
        /// </summary>
        internal ConcurrentDictionary<string, object> Cache { get; init; } = new ConcurrentDictionary<string, object>();

        public SqlSugarClient(ConnectionConfig config)
        {
            CurrentConnectionConfig = config;
            config.AutoCloseOn = () =>
            {
                _connection?.Dispose();
                _connection = null;
            };
        }

        public ConnectionConfig CurrentConnectionConfig { get; set; }

        public ISugarQueryable<T> Queryable<T>() where T : class => new SugarQueryable<T>(this);

        public ITenant AsTenant() => this;

        /// <summary>
        /// This client when configId is its own (ignoring case); no other config is held.
        /// </summary>
        public ISqlSugarClient GetConnection(object configId)
        {
            if (string.Equals(Convert.ToString(CurrentConnectionConfig.ConfigId), Convert.ToString(configId), StringComparison.OrdinalIgnoreCase))
            {
                return this;
            }
            throw new ArgumentException("No connection config has ConfigId " + configId);
        }

        /// <summary>
        /// A table or column name quoted, lower-cased unless PgSqlIsAutoToLower is false.
        /// </summary>
        internal string Name(string name)
        {
            bool toLower = CurrentConnectionConfig.MoreSettings?.PgSqlIsAutoToLower ?? true;
            return "\"" + (toLower ? name.ToLower() : name) + "\"";
        }

        /// <summary>
        /// Runs work on a connection of its own when auto-close is on, else on the one kept open.
        /// </summary>
        internal async Task<TResult> RunAsync<TResult>(Func<NpgsqlConnection, Task<TResult>> work)
        {
            if (!CurrentConnectionConfig.IsAutoCloseConnection)
            {
                if (_connection == null)
                {
                    _connection = new NpgsqlConnection(CurrentConnectionConfig.ConnectionString);
                    await _connection.OpenAsync();
                }
                return await work(_connection);
            }
            await using (var connection = new NpgsqlConnection(CurrentConnectionConfig.ConnectionString))
            {
                await connection.OpenAsync();
                return await work(connection);
            }
        }
    }

    /// <summary>
    /// A client that threads may share: each async flow works through a SqlSugarClient of its
    /// own, made on the flow's first use with a copy of the config; all of them share one cache.
    /// A flow's client carries on into the tasks that the flow starts.
    /// </summary>
    public class SqlSugarScope : ISqlSugarClient, ITenant
    {
        private readonly ConnectionConfig _config;
        private readonly AsyncLocal<SqlSugarClient> _context = new AsyncLocal<SqlSugarClient>();
        private readonly ConcurrentDictionary<string, object> _cache = new ConcurrentDictionary<string, object>();

        public SqlSugarScope(ConnectionConfig config)
        {
            _config = config;
        }

        private SqlSugarClient Context => _context.Value ??= new SqlSugarClient(_config.Copy()) { Cache = _cache };

        public ConnectionConfig CurrentConnectionConfig
        {
            get => Context.CurrentConnectionConfig;
            set => Context.CurrentConnectionConfig = value;
        }

        public ISugarQueryable<T> Queryable<T>() where T : class => Context.Queryable<T>();

        public ITenant AsTenant() => this;

        public ISqlSugarClient GetConnection(object configId) => Context.GetConnection(configId);
    }
}
