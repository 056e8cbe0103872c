/*
 * Row of the timed session-reward cycle, keyed by id. GameSession arms a timer of session_time
 * seconds for a row, then adds reward_count of reward_id through GameData.UpdateItemInfo and logs
 * the id. Rows are addressed by position, so their order sets the order of the cycle.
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
    public class SessionRewardInfo : IDataItem<string>
    {
        [Column(IsPrimaryKey = true)]
        public string id;

        [Column(Upgrade = true)]
        public string name;

        [Column(Upgrade = true)]
        public int session_time;

        [Column(Upgrade = true)] public string reward_id;
        [Column(Upgrade = true)]
        public int reward_count;
        
        public SessionRewardInfo()
		{

		}

        public override bool Equals(object obj)
        {
            return this.id.Equals(((SessionRewardInfo)obj).id);
        }

        [Column(Ignore = true)]
        public virtual string DataId
        {
            get { return id; }
            set { id = value; }
        }
    }
}
