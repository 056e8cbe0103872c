/*
 * Key-value row with key as the primary key. Two rows are equal when their keys match, and
 * anything that is null or not a DbInfo compares unequal.
 */
using System;
using jalriNor.Datas.Sqlites.Orm.Attributes;
using jalriNor.Datas.Sqlites.Orm;
using jalriNor.Unity;
using jalriNor.Cs;

using System.Data.SQLite;
namespace jalriNor.Excel
{
    [Serializable]
    public class DbInfo
    {
        [Column(IsPrimaryKey = true)]
        public string key;

        public string value;
        
        public DbInfo()
		{

		}

        public override bool Equals(object obj)
        {
            if (obj != null && obj is DbInfo)
            {
                return this.key.Equals(((DbInfo)obj).key);
            }
            return false;
        }
    }
}
