/*
 * Turns a grid's filter, once read from JSON, into the text of a SQL WHERE condition with named
 * parameters. ToSQL walks the group's rules, then its nested groups recursively, and joins the
 * pieces with the group's operator. Every level shares one parameter dictionary, so the names p0,
 * p1, … stay unique across the whole tree. RuleSQL accepts only public properties of the entity as
 * fields. For comparisons and IN lists it converts each value to the property's type before it
 * becomes a parameter; LIKE patterns stay strings, and a non-string column is cast to VARCHAR for
 * them.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;

namespace Ralrolix.AppBase.Dtos.SqlSugar
{
    /// <summary>
    ///     grid控件的过滤对象，如 {"groupOp":"AND","rules":[{"field":"name","op":"cn","data":"bag"}],"groups":[...]}
    /// </summary>
    public class SearchFilter
    {
        /// <summary>
        ///     组内条件的组合操作符
        /// </summary>
        public GroupOperator GroupOp { get; set; }

        /// <summary>
        ///     条件
        /// </summary>
        public List<SearchRule> Rules { get; set; }

        /// <summary>
        ///     嵌套的条件组
        /// </summary>
        public List<SearchFilter> Groups { get; set; }

        /// <summary>
        ///     转为where文本（不含WHERE）；值都作为命名参数放入parms，并转换为TEntity属性的类型
        /// </summary>
        public string ToSQL<TEntity>(out Dictionary<string, object> parms)
        {
            // A new dictionary for each call, so parameter numbering starts again at p0.
            parms = new Dictionary<string, object>();
            return ToSQL(typeof(TEntity), parms);
        }

        private string ToSQL(Type entityType, Dictionary<string, object> parms)
        {
            List<string> parts = new List<string>();
            // Null Rules or Groups count as empty, so a filter with neither gives the empty
            // string.
            foreach (SearchRule rule in Rules ?? new List<SearchRule>())
            {
                parts.Add(RuleSQL(entityType, rule, parms));
            }
            foreach (SearchFilter group in Groups ?? new List<SearchFilter>())
            {
                string text = group.ToSQL(entityType, parms);
                // A nested group that yields no text is dropped, so no empty "()" reaches the SQL.
                if (text != "")
                {
                    parts.Add("(" + text + ")");
                }
            }
            // Any GroupOp other than Or joins with AND. Example for Present: OR over rules name cn
            // bag and price gt 10 gives "name" LIKE @p0 OR "price" > @p1, with p0 = "%bag%" and p1
            // = 10m.
            return string.Join(GroupOp == GroupOperator.Or ? " OR " : " AND ", parts);
        }

        private static string RuleSQL(Type entityType, SearchRule rule, Dictionary<string, object> parms)
        {
            // Only a property of the entity may name a column, so no field text reaches the SQL.
            PropertyInfo property = entityType.GetProperty(rule.Field ?? "", BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase)
                ?? throw new ArgumentException("Unknown filter field: " + rule.Field, nameof(rule.Field));
            // A Nullable property converts with its underlying type, so an int? column takes "5"
            // as the int 5.
            Type type = Nullable.GetUnderlyingType(property.PropertyType) ?? property.PropertyType;
            // The field is matched ignoring case, but the column keeps the property's own spelling
            // inside double quotes, so the field "NAME" gives "name" for Present.
            string column = "\"" + property.Name + "\"";
            string like = type == typeof(string) ? column : "CAST(" + column + " AS VARCHAR)";
            switch (rule.Op)
            {
                case CompareMode.Normal:
                // Normal is handled exactly as Equal.
                case CompareMode.Equal: return column + " = " + Parm(parms, Convert(type, rule.Data));
                case CompareMode.NotEqual: return column + " <> " + Parm(parms, Convert(type, rule.Data));
                case CompareMode.Less: return column + " < " + Parm(parms, Convert(type, rule.Data));
                case CompareMode.LessOrEqual: return column + " <= " + Parm(parms, Convert(type, rule.Data));
                case CompareMode.Greater: return column + " > " + Parm(parms, Convert(type, rule.Data));
                case CompareMode.GreaterOrEqual: return column + " >= " + Parm(parms, Convert(type, rule.Data));
                // Only the wildcard is added to Data; a % or _ inside Data still acts as a
                // wildcard, and a null Data gives the pattern "%".
                case CompareMode.StartWith: return like + " LIKE " + Parm(parms, rule.Data + "%");
                case CompareMode.NotStartWith: return like + " NOT LIKE " + Parm(parms, rule.Data + "%");
                case CompareMode.EndWith: return like + " LIKE " + Parm(parms, "%" + rule.Data);
                case CompareMode.NotEndWidth: return like + " NOT LIKE " + Parm(parms, "%" + rule.Data);
                case CompareMode.Contain: return like + " LIKE " + Parm(parms, "%" + rule.Data + "%");
                case CompareMode.NotContain: return like + " NOT LIKE " + Parm(parms, "%" + rule.Data + "%");
                case CompareMode.InArray:
                case CompareMode.NotInArray:
                    // "1, 2,3" gives three parameters, each trimmed and converted; a null Data
                    // counts as empty and gives one item, the empty string.
                    IEnumerable<string> items = (rule.Data ?? "").Split(',').Select(s => Parm(parms, Convert(type, s.Trim())));
                    return column + (rule.Op == CompareMode.InArray ? " IN (" : " NOT IN (") + string.Join(", ", items) + ")";
                case CompareMode.IsNULL: return column + " IS NULL";
                case CompareMode.IsNotNull: return column + " IS NOT NULL";
                // A CompareMode with no case here fails the whole filter rather than being
                // skipped.
                default: throw new ArgumentException("Unknown compare mode: " + rule.Op, nameof(rule.Op));
            }
        }

        /// <summary>
        /// Strings pass through unchanged, even when null; other types go through their
        /// TypeConverter with the invariant culture, so "12.5" is read as a decimal on any server
        /// locale.
        /// </summary>
        private static object Convert(Type type, string data) =>
            type == typeof(string) ? data : TypeDescriptor.GetConverter(type).ConvertFromInvariantString(data);

        private static string Parm(Dictionary<string, object> parms, object value)
        {
            // The name comes from the count so far: after p0 and p1 the next is p2. This holds
            // because entries are added only here.
            string name = "p" + parms.Count;
            parms.Add(name, value);
            return "@" + name;
        }
    }
}
