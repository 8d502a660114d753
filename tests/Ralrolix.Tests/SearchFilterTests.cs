/*
 * Turns SearchFilter JSON into a WHERE clause for Present and checks both the text and the
 * parameter dictionary. Parameters are named p0, p1 and so on in rule order, including rules
 * inside nested groups. Values are converted to each column's type rather than passed as strings.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Ralrolix.AppBase.Dtos.SqlSugar;
using Ralrolix.Example;
using Xunit;

namespace Ralrolix.Tests
{
    public class SearchFilterTests
    {
        /// <summary>
        /// ToSQL returns the clause text and fills parms through the out argument.
        /// </summary>
        private static string ToSQL(string json, out Dictionary<string, object> parms) =>
            JsonConvert.DeserializeObject<SearchFilter>(json).ToSQL<Present>(out parms);

        [Fact]
        public void ComparisonsTakeTypedParameters()
        {
            // The first rule has no op and becomes an equality; "3", "80.5" and "2026-01-09"
            // arrive as an int, a decimal and a DateTime.
            string where = ToSQL("{\"groupOp\":\"AND\",\"rules\":[{\"field\":\"id\",\"data\":\"3\"},{\"field\":\"price\",\"op\":\"ge\",\"data\":\"80.5\"},"
                + "{\"field\":\"created\",\"op\":\"lt\",\"data\":\"2026-01-09\"}]}", out var parms);
            Assert.Equal("\"id\" = @p0 AND \"price\" >= @p1 AND \"created\" < @p2", where);
            Assert.Equal(new Dictionary<string, object> { { "p0", 3 }, { "p1", 80.5m }, { "p2", new DateTime(2026, 1, 9) } }, parms);
        }

        [Fact]
        public void PatternListAndNullOpsWithNestedGroup()
        {
            // bw wraps the data as "Tea%", nc casts the numeric column to VARCHAR and uses "%5%",
            // ni splits "1, 2" into two trimmed int parameters, nu takes no data, and the nested
            // group is parenthesised.
            string where = ToSQL("{\"groupOp\":\"OR\",\"rules\":[{\"field\":\"name\",\"op\":\"bw\",\"data\":\"Tea\"},{\"field\":\"price\",\"op\":\"nc\",\"data\":\"5\"}],"
                + "\"groups\":[{\"groupOp\":\"AND\",\"rules\":[{\"field\":\"id\",\"op\":\"ni\",\"data\":\"1, 2\"},{\"field\":\"state\",\"op\":\"nu\"}]}]}", out var parms);
            Assert.Equal("\"name\" LIKE @p0 OR CAST(\"price\" AS VARCHAR) NOT LIKE @p1 OR (\"id\" NOT IN (@p2, @p3) AND \"state\" IS NULL)", where);
            Assert.Equal(new object[] { "Tea%", "%5%", 1, 2 }, parms.Values);
            // A group with no rules yields an empty string, not an empty pair of parentheses.
            Assert.Equal("", ToSQL("{\"groupOp\":\"AND\",\"rules\":[]}", out parms));
        }

        [Fact]
        public void UnknownFieldIsRejected()
        {
            // A field that is not a Present column throws before any SQL is built, so the field
            // text never reaches the clause.
            var error = Assert.Throws<ArgumentException>(() => ToSQL("{\"rules\":[{\"field\":\"id; drop table present\",\"op\":\"eq\",\"data\":\"1\"}]}", out _));
            Assert.Contains("Unknown filter field", error.Message);
        }
    }
}
