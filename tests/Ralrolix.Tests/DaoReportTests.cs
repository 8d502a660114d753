/*
 * Tests a DaoReport subclass against the present table. The subclass's hooks record whether
 * auto-close is on while they run and check that the table has rows; a test can also make
 * QueryBefore return false or throw. The tests expect auto-close to be off inside the hooks and
 * back on for the shared context afterwards. They also expect the page and a filtered total to be
 * right, QueryAfter to run when QueryBefore returns false, a hook's exception to reach the caller,
 * and eight reports run at once to page the same rows.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using AppBase;
using Ralrolix.AppBase.Daos;
using Ralrolix.AppBase.Dtos.SqlSugar;
using Ralrolix.Example;
using Xunit;

namespace Ralrolix.Tests
{
    public class PresentReport : DaoReport<Present>
    {
        public bool Before = true;
        public bool Throw;
        public bool AfterRan;
        /// <summary>
        /// Null until QueryBefore runs; after that, it holds the auto-close setting seen inside
        /// that hook.
        /// </summary>
        public bool? AutoCloseInHooks;

        public PresentReport() : base(AllCore.SqlContext)
        {
        }

        protected override async Task<bool> QueryBefore()
        {
            AutoCloseInHooks = SugarClient.CurrentConnectionConfig.IsAutoCloseConnection;
            // Queries the table from inside the hook, so a read on the hook's connection must work
            // before the page is read.
            Assert.True(await SugarClient.Queryable<Present>().AnyAsync());
            if (Throw)
            {
                throw new InvalidOperationException("hook failed");
            }
            return Before;
        }

        protected override Task QueryAfter()
        {
            // This is true only when QueryAfter sees the same auto-close setting as QueryBefore,
            // so it shows that both hooks ran in one mode, not just that QueryAfter ran.
            AfterRan = AutoCloseInHooks == SugarClient.CurrentConnectionConfig.IsAutoCloseConnection;
            return Task.CompletedTask;
        }
    }

    public class DaoReportTests
    {
        [Fact]
        public async Task PageBetweenHooksOnOneConnection()
        {
            var report = new PresentReport();
            var page = await report.QueryAsync(2, 2, null, "id");
            // Page 2 of size 2, ordered by id, skips two rows and gives ids 3 and 4; the total of
            // 7 counts the whole table.
            Assert.Equal((7, 2), (page.TotalItemCount, page.PageNumber));
            Assert.Equal(new[] { 3, 4 }, page.Data.Select(p => p.id));
            Assert.False(report.AutoCloseInHooks);
            Assert.True(report.AfterRan);
            Assert.True(AllCore.SqlContext.CurrentConnectionConfig.IsAutoCloseConnection);

            // The total of 2 counts only the rows whose state matches the filter, not the whole
            // table.
            var filtered = await report.QueryAsync(1, 10, new SearchFilter { Rules = new() { new SearchRule { Field = "state", Op = CompareMode.Equal, Data = "下架" } } });
            Assert.Equal(2, filtered.TotalItemCount);
        }

        [Fact]
        public async Task SkippedOrFailingHooks()
        {
            var skipped = new PresentReport { Before = false };
            // When QueryBefore returns false, QueryAsync gives null instead of a page.
            Assert.Null(await skipped.QueryAsync());
            Assert.True(skipped.AfterRan);

            var failing = new PresentReport { Throw = true };
            await Assert.ThrowsAsync<InvalidOperationException>(() => failing.QueryAsync());
            // The hook throws after recording auto-close as off, and the shared config must still
            // end with auto-close on.
            Assert.False(failing.AutoCloseInHooks);
            Assert.True(AllCore.SqlContext.CurrentConnectionConfig.IsAutoCloseConnection);
        }

        [Fact]
        public async Task ReportsOnOtherThreadsAtOnce()
        {
            // Each report starts on a pool thread, so eight run at once on AllCore.SqlContext;
            // each must still get ids 1 and 2.
            var pages = await Task.WhenAll(Enumerable.Range(0, 8).Select(_ => Task.Run(() => new PresentReport().QueryAsync(1, 2, null, "id"))));
            Assert.All(pages, page => Assert.Equal(new[] { 1, 2 }, page.Data.Select(p => p.id)));
        }
    }
}
