// Stand-in for the SqlSugar ORM (not served by NuGet here): entity attributes and RefAsync.
using System;

namespace SqlSugar
{
    /// <summary>
    /// Names an entity's table; TableDescription may name its database.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, Inherited = true)]
    public class SugarTable : Attribute
    {
        public SugarTable(string tableName)
        {
            TableName = tableName;
        }

        public string TableName { get; set; }
        public string TableDescription { get; set; }
    }

    /// <summary>
    /// Marks an entity's primary key.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class SugarColumn : Attribute
    {
        public bool IsPrimaryKey { get; set; }
    }

    /// <summary>
    /// A value an async call fills in, such as the total of a page.
    /// </summary>
    public class RefAsync<T>
    {
        public RefAsync(T value)
        {
            Value = value;
        }

        public T Value { get; set; }

        public static implicit operator RefAsync<T>(T value) => new RefAsync<T>(value);

        public static implicit operator T(RefAsync<T> value) => value.Value;
    }
}
