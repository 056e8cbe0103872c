/*
 * Lists the seven row types that KnifeGenerator pairs with CSV files, in the order given. GameData
 * uses this generator for its tables and builds it once in a shared static. A new row type needs
 * an entry here to be paired with a file. GetVersion returns the constant 3.
 */
using System.Collections.Generic;
using jalriNor.Cs;
using jalriNor.Datas.Sqlites.Orm;
using jalriNor.Excel;
using jalriNor.Unity;

namespace jalriNor.Excel
{
    public partial class KnifeGenerator : Generator
    {
        public override List<GenerateInfo> GetGenerateInfos()
        {
            return new List<GenerateInfo>
            {
                new GenerateInfo(typeof(ItemInfo), "ItemInfo.csv"),
                new GenerateInfo(typeof(KnifeInfo), "KnifeInfo.csv"),
                new GenerateInfo(typeof(ModeInfo), "ModeInfo.csv"),
                new GenerateInfo(typeof(DailyRewardInfo), "DailyRewardInfo.csv"),
                new GenerateInfo(typeof(ExchangeInfo), "ExchangeInfo.csv"),
                new GenerateInfo(typeof(Gold), "Gold.csv"),
                new GenerateInfo(typeof(SessionRewardInfo), "SessionRewardInfo.csv"),
            };
        }
        public virtual int GetVersion()
        {
            return 3;
        }
    }
}
