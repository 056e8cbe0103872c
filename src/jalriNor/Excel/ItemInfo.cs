/*
 * Inventory row keyed by ID. GameData adds to count, clamps it at count_limit and reads the gold
 * row's count as the balance, while KnifeInfo treats a count above zero as owned. Equality
 * compares IDs and assumes the argument is an ItemInfo; DataId aliases ID without being stored.
 */
using System;
using jalriNor.Datas.Sqlites.Orm.Attributes;
using jalriNor.Datas.Sqlites.Orm;

namespace jalriNor.Excel
{
    [Serializable]
    public class ItemInfo : IDataItem<string>
    {
        [Column(IsPrimaryKey = true)]
        public string ID;
		
		[Column(Upgrade = true)]
		public string name;
		[Column(Upgrade = true)]
		public string icon;
		public int count;
		[Column(Upgrade = true)]
		public int count_limit;

        [Column(Upgrade = true)]
        public string tips;

        [Column(Upgrade = true)]
        public string price_id;
        [Column(Upgrade = true)]
        public int price_count;

        public ItemInfo()
		{

		}

        public override bool Equals(object obj)
        {
            return this.ID.Equals(((ItemInfo)obj).ID);
        }

        [Column(Ignore = true)]
        public virtual string DataId
        {
            get { return ID; }
            set { ID = value; }
        }
    }
}
