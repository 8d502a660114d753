/*
 * Exercises the read and paging methods of PresentDao against a seeded table of seven presents
 * (ids 1 to 7), asserting counts and id order. Each method appears in two forms: an SQL fragment
 * with named parameters taken from an anonymous object, and a lambda expression. Every order is
 * pinned by an explicit order-by string, so results do not depend on database order.
 */
using System.Linq;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Ralrolix.AppBase.Dtos.SqlSugar;
using Ralrolix.Example;
using Xunit;

// The daos share AllCore.SqlContext, whose auto-close setting DaoReport switches.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Ralrolix.Tests
{
    public class QueryDaoTests
    {
        private readonly PresentDao dao = new PresentDao();

        [Fact]
        public async Task ReadQueries()
        {
            Assert.True(await dao.ExistsAsync("name = @name", new { name = "Tea set" }));
            Assert.False(await dao.ExistsAsync(p => p.price > 1000));
            Assert.Equal(4, await dao.CountAsync("state = @state", new { state = "上架" }));
            Assert.Equal(2, await dao.CountAsync(p => p.name.EndsWith("bag")));
            Assert.Equal("Desk lamp", (await dao.QueryFirstOrDefaultAsync("price > @min", new { min = 250 })).name);
            Assert.Null(await dao.QueryFirstOrDefaultAsync(p => p.id == 99));
            Assert.Equal("Umbrella", (await dao.QueryByIdAsync(6)).name);
            // Assert.Same passes only when both calls return one instance, so with the second
            // argument true the string key "2" and the int key 2 must resolve to the same object.
            Assert.Same(await dao.QueryByIdAsync("2", true), await dao.QueryByIdAsync(2, true));
            // The ids are requested as 7 then 1 and sorted afterwards, so the test does not depend
            // on the order of the returned rows.
            Assert.Equal(new[] { 1, 7 }, (await dao.QueryByIDsAsync(new object[] { 7, 1 })).Select(p => p.id).OrderBy(i => i));
            Assert.Equal(7, (await dao.QueryAsync()).Count);
            Assert.Equal(new[] { 7, 6 }, (await dao.QueryAsync("price < @max", new { max = 100 }, "price")).Select(p => p.id).Take(2));
            Assert.Equal(new[] { 3, 7 }, (await dao.QueryAsync(p => p.state == "下架", "id")).Select(p => p.id));
            // The leading number limits the row count: the two highest prices give ids 5 then 4,
            // and null where and parameters mean no filter.
            Assert.Equal(new[] { 5, 4 }, (await dao.QueryAsync(2, null, null, "price desc")).Select(p => p.id));
            Assert.Equal(new[] { 5 }, (await dao.QueryAsync(1, p => p.state == "上架", "created desc")).Select(p => p.id));
        }

        [Fact]
        public async Task PagedQueries()
        {
            // Page 2 with size 3 over seven rows ordered by id skips ids 1 to 3, returns 4 to 6,
            // and still reports the unpaged total of 7.
            var byOrder = await dao.QueryAsync(2, 3, "id");
            Assert.Equal((7, 2, 3), (byOrder.TotalItemCount, byOrder.PageNumber, byOrder.PageSize));
            Assert.Equal(new[] { 4, 5, 6 }, byOrder.Data.Select(p => p.id));

            // Four rows match the state; ordered by id descending, page 2 of size 2 holds the last
            // two, ids 2 and 1.
            var byWhere = await dao.QueryAsync(2, 2, "state = @state", new { state = "上架" }, "id desc");
            Assert.Equal(4, byWhere.TotalItemCount);
            Assert.Equal(new[] { 2, 1 }, byWhere.Data.Select(p => p.id));

            var byExpression = await dao.QueryAsync(1, 2, p => p.price >= 100, "price");
            Assert.Equal(4, byExpression.TotalItemCount);
            Assert.Equal(new[] { 1, 3 }, byExpression.Data.Select(p => p.id));

            // The OR filter matches names containing "bag" or ids 2 and 3, four rows in all; page
            // 2 of size 3 ordered by id holds only the fourth, id 5.
            var filter = JsonConvert.DeserializeObject<SearchFilter>(
                "{\"groupOp\":\"OR\",\"rules\":[{\"field\":\"name\",\"op\":\"cn\",\"data\":\"bag\"},{\"field\":\"id\",\"op\":\"in\",\"data\":\"2,3\"}]}");
            var byFilter = await dao.QueryAsync(2, 3, filter, "id");
            Assert.Equal(4, byFilter.TotalItemCount);
            Assert.Equal(new[] { 5 }, byFilter.Data.Select(p => p.id));
        }
    }
}
