/*
 * Knife row keyed by ID whose ownership and icon come from the ItemInfo row with the same ID, not
 * from this table. GameData sorts knives by knife_order and uses weight for random draws.
 * IsEquiped compares the ID with the context's default_knife_id, and equality compares IDs only.
 */
using System;
using jalriNor.Cs;
using jalriNor.Datas.Sqlites.Orm.Attributes;
using jalriNor.Datas.Sqlites.Orm;

namespace jalriNor.Excel
{
    [Serializable]
    public class KnifeInfo : IDataItem<string>
    {
        [Column(IsPrimaryKey = true)]
        public string ID;

        [Column(Upgrade = true)]
        public string name;

        [Column(Upgrade = true)]
        public string model_id;
        [Column(Upgrade = true)]
        public int weight;
        [Column(Upgrade = true)] public int score_rate;
        [Column(Upgrade = true)] public bool is_collection;
        public int rotate_speed;

        public int corner_left;//角左上
        public int corner_right;//角右上
        public int knife_order;//选择刀顺序
        public string tag;
        public KnifeInfo()
		{

		}

        public override bool Equals(object obj)
        {
            return this.ID.Equals(((KnifeInfo)obj).ID);
        }

        [Column(Ignore = true)]
        public virtual string DataId
        {
            get { return ID; }
            set { ID = value; }
        }

        public bool IsEquiped()
        {
            return ID.Equals(Singleton<GameContext>.Instance.default_knife_id);
        }

        /// <summary>
        /// A knife with no matching item row counts as not owned; otherwise it is owned when the
        /// count is above zero.
        /// </summary>
        public bool IsOwned()
        {
            ItemInfo itemInfo= GameData.Instance.GetItemInfo(ID);
            if (itemInfo != null)
            {
                return itemInfo.count > 0;
            }
            return false;
        }

        /// <summary>
        /// Unlike IsOwned, this expects a matching item row to exist.
        /// </summary>
        public string Icon()
        {
            return GameData.Instance.GetItemInfo(ID).icon;
        }
    }
}
