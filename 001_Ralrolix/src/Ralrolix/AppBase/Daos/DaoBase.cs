using SqlSugar;

namespace Ralrolix.AppBase.Daos
{
    /// <summary>
    /// Base of the daos: reads through the handed-in client's connection for UseDatabase.
    /// </summary>
    public abstract class DaoBase
    {
        private readonly ISqlSugarClient _db;

        protected DaoBase(ISqlSugarClient db)
        {
            _db = db;
        }

        /// <summary>
        /// Config id of the database to read; the main database unless overridden.
        /// </summary>
        protected virtual string UseDatabase => AppSettings.MainDB.ToLower();

        /// <summary>
        /// The client's connection whose ConfigId is UseDatabase.
        /// </summary>
        protected ISqlSugarClient SugarClient => _db.AsTenant().GetConnection(UseDatabase);
    }
}
