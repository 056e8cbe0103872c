/*
 * Gold pack row keyed by id and paired with Gold.csv in KnifeGenerator; GameData.Purchase adds a
 * row's count to the gold item. Equality compares ids and assumes the argument is a Gold, and
 * DataId aliases id without being stored as a column.
 */
using System;
using jalriNor.Datas.Sqlites.Orm.Attributes;
using jalriNor.Datas.Sqlites.Orm;

namespace jalriNor.Excel
{
    [Serializable]
    public class Gold : IDataItem<string>
    {
        [Column(IsPrimaryKey = true)]
        public string id;

        [Column(Upgrade = true)] public string price_dollars;
        [Column(Upgrade = true)]
		public int count;
		[Column(Upgrade = true)]
		public string icon;
        [Column(Upgrade = true)] public string description;
        [Column(Upgrade = true)] public bool adfree;

        public Gold()
		{

		}

        public override bool Equals(object obj)
        {
            return this.id.Equals(((Gold)obj).id);
        }

        [Column(Ignore = true)]
        public virtual string DataId
        {
            get { return id; }
            set { id= value; }
        }
    }
}
