using System;

namespace jalriNor.Datas.Sqlites.Orm.Attributes
{
    /// <summary>
    /// Marks how a row field maps to its table column: the primary key, a column that a data
    /// upgrade overwrites from the data file, or a member that is not a column at all.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
    public class ColumnAttribute : Attribute
    {
        public bool IsPrimaryKey { get; set; }
        public bool Upgrade { get; set; }
        public bool Ignore { get; set; }
    }
}
