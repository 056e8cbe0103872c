/*
 * A serializable daily reward record with id as primary key and name and reward_option marked
 * Upgrade. Equals and the DataId property both rest on id alone.
 */
using System;
using jalriNor.Datas.Sqlites.Orm;
using jalriNor.Datas.Sqlites.Orm.Attributes;

namespace jalriNor.Excel
{

    [Serializable]
    public class DailyRewardInfo : IDataItem<string>
    {

        [Column(IsPrimaryKey = true)]
        public string id;

        [Column(Upgrade = true)]
        public string name;

        [Column(Upgrade = true)]
        public string reward_option;

        public DailyRewardInfo() { }

        public override bool Equals(object obj)
        {
            return id.Equals(((DailyRewardInfo)obj).id);
        }

        #region IDataItem members

        /// <summary>
        /// Left out as a column because it only reads and writes id, which is already stored as the
        /// primary key.
        /// </summary>
        [Column(Ignore = true)]
        public virtual string DataId
        {
            get { return id; }
            set { id = value; }
        }

        #endregion
    }
}
