/*
 * Reward configuration row keyed by id, with item_id, key and value, sample, weight and
 * weight_change, and a min and max pair; every column except id is marked Upgrade. Equality
 * compares ids only and assumes the argument is a RewardInfo.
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
    public class RewardInfo : IDataItem<string>
    {
        [Column(IsPrimaryKey = true)]
        public string id;

        [Column(Upgrade = true)]
        public string name;

        [Column(Upgrade = true)]
        public string key;
        [Column(Upgrade = true)]
        public string item_id;
        [Column(Upgrade = true)]
        public string value;
        [Column(Upgrade = true)]
        public int sample;

        [Column(Upgrade = true)]
		public int weight;
		[Column(Upgrade = true)]
		public int weight_change;

        [Column(Upgrade = true)]
        public int min;
        [Column(Upgrade = true)]
        public int max;
        public RewardInfo()
		{

		}

        public override bool Equals(object obj)
        {
            return this.id.Equals(((RewardInfo)obj).id);
        }

        /// <summary>
        /// DataId aliases id for the data-item interface and is excluded from the table.
        /// </summary>
        [Column(Ignore = true)]
        public virtual string DataId
        {
            get { return id; }
            set { id = value; }
        }
    }
}
