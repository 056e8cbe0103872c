/*
 * Per-mode configuration row keyed by id and paired with ModeInfo.csv. GameData.GetModeInfo picks
 * a row by position and clamps to the last one, so later rows cover every higher count. Most
 * fields come in minimum and maximum pairs for Y, food speed, index, jump size, range and target,
 * and fruit count and positions, along with the single JumpTime and FruitTime values.
 */
using System;
using jalriNor.Datas.Sqlites.Orm.Attributes;
using jalriNor.Datas.Sqlites.Orm;

namespace jalriNor.Excel
{
    [Serializable]
    public class ModeInfo : IDataItem<string>
    {
        [Column(IsPrimaryKey = true)]
        public string id;

        [Column(Upgrade = true)] public int count;
        [Column(Upgrade = true)]
		public float Y_min;
		[Column(Upgrade = true)]
		public float Y_max;
		[Column(Upgrade = true)]
		public float FoodSpeed_Min;
		[Column(Upgrade = true)]
		public float FoodSpeed_Max;
		[Column(Upgrade = true)]
		public int Index_min;
		[Column(Upgrade = true)]
		public int Index_max;
		
		[Column(Upgrade = true)]
		public float JumpSizeX_Min;
		[Column(Upgrade = true)]
		public float JumpSizeX_Max;
		[Column(Upgrade = true)]
		public float JumpSizeY_Min;
		[Column(Upgrade = true)]
		public float JumpSizeY_Max;
		
		[Column(Upgrade = true)]
		public float JumpRangeX_Min;
		[Column(Upgrade = true)]
		public float JumpRangeX_Max;
		[Column(Upgrade = true)]
		public float JumpRangeY_Min;
		[Column(Upgrade = true)]
		public float JumpRangeY_Max;

		[Column(Upgrade = true)]
		public float JumpToX_Min;
		[Column(Upgrade = true)]
		public float JumpToX_Max;
		[Column(Upgrade = true)]
		public float JumpToY_Min;
		[Column(Upgrade = true)]
		public float JumpToY_Max;
		
		[Column(Upgrade = true)]
		public int JumpTime;

        [Column(Upgrade = true)] public int FruitCount_Min;
        [Column(Upgrade = true)] public int FruitCount_Max;

        [Column(Upgrade = true)] public float FruitFrom_Min;
        [Column(Upgrade = true)] public float FruitFrom_Max;
        [Column(Upgrade = true)] public float FruitTo_Min;
        [Column(Upgrade = true)] public float FruitTo_Max;

        [Column(Upgrade = true)] public int FruitTime;

        public ModeInfo()
		{

		}


        /// <summary>
        /// Equality compares ids only and casts without a type check, so the argument is assumed to
        /// be a ModeInfo.
        /// </summary>
        public override bool Equals(object obj)
        {
            return this.id.Equals(((ModeInfo)obj).id);
        }

        /// <summary>
        /// DataId exposes id through the data-item interface and is kept out of the table by
        /// Ignore.
        /// </summary>
        [Column(Ignore = true)]
        public virtual string DataId
        {
            get { return id; }
            set { id= value; }
        }
    }
}
