using System;
using System.Threading.Tasks;
using AppBase;
using Ralrolix.AppBase.Daos;
using SqlSugar;

namespace Ralrolix.Example
{
    /// <summary>
    /// A row of the present table (schema.sql).
    /// </summary>
    [SugarTable("present")]
    public class Present
    {
        [SugarColumn(IsPrimaryKey = true)]
        public int id { get; set; }
        public string name { get; set; }
        public decimal price { get; set; }
        public string state { get; set; }
        public DateTime created { get; set; }
    }

    /// <summary>
    /// Read queries on present.
    /// </summary>
    public class PresentDao : QueryDao<Present>
    {
        public PresentDao() : base(AllCore.SqlContext)
        {
        }
    }

    /// <summary>
    /// Report on present: paged only when the table has rows.
    /// </summary>
    public class PresentReportDao : DaoReport<Present>
    {
        public PresentReportDao() : base(AllCore.SqlContext)
        {
        }

        protected override Task<bool> QueryBefore() => SugarClient.Queryable<Present>().AnyAsync();

        protected override Task QueryAfter() => Task.CompletedTask;
    }
}
