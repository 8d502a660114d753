namespace Ralrolix.AppBase.Models
{
    /// <summary>
    ///     数据库类型
    /// </summary>
    public enum DataBaseType
    {
        /// <summary>
        ///     MySql数据库
        /// </summary>
        MySql,
        /// <summary>
        ///     Sql Server数据库
        /// </summary>
        SqlServer,
        /// <summary>
        ///     SQLite数据库
        /// </summary>
        Sqlite,
        /// <summary>
        ///     Oracle数据库
        /// </summary>
        Oracle,
        /// <summary>
        ///     PostgreSQL数据库
        /// </summary>
        PostgreSQL
    }
}
