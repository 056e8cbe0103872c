using System.Collections.Generic;
using jalriNor.Cs;
using jalriNor.Datas.Sqlites.Orm;
using jalriNor.Excel;
using jalriNor.Unity;

namespace jalriNor.Excel
{
    /// <summary>
    /// Generator used by GameData for the game database tables; shared as a static instance there.
    /// </summary>
    public partial class KnifeGenerator : Generator
    {
        public override List<GenerateInfo> GetGenerateInfos()
        {
            return null;
        }
        /// <summary>
        /// Schema version number reported by this generator.
        /// </summary>
        public virtual int GetVersion()
        {
            return 3;
        }
    }
}
