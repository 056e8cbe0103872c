/*
 * An exchange record mapped to a table through its Column attributes, keyed by id, which Equals
 * and DataId both use. IsOwned asks GameData for the item's count.
 */
using System;
using jalriNor.Datas.Sqlites.Orm;
using jalriNor.Datas.Sqlites.Orm.Attributes;

namespace jalriNor.Excel
{
    [Serializable]
    public class ExchangeInfo : IDataItem<string>
    {

        [Column(IsPrimaryKey = true)]
        public string id;

        [Column(Upgrade = true)]
        public string key;

        [Column(Upgrade = true)]
        public string exchange_id;

        [Column(Upgrade = true)]
        public int exchange_count;

        [Column(Upgrade = true)]
        public string description;

        [Column(Upgrade = true)]
        public string icon;

        public ExchangeInfo() { }

        public override bool Equals(object obj)
        {
            return id.Equals(((ExchangeInfo)obj).id);
        }

        #region IDataItem members

        [Column(Ignore = true)]
        public virtual string DataId
        {
            get { return id; }
            set { id = value; }
        }

        #endregion

        public bool IsOwned()
        {
            // The match is case-sensitive. Any exchange_id without "Knife" returns false without
            // querying GameData.
            if (exchange_id.Contains("Knife"))
            {
                // Owned means the item info for exchange_id reports a count of at least one.
                return GameData.Instance.GetItemInfo(exchange_id).count > 0;
            }
            return false;
        }
    }
}
