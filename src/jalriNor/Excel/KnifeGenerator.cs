/*
 * Declares a partial Generator subclass whose parameterless constructor does nothing beyond
 * calling the base constructor.
 */
using jalriNor.Datas.Sqlites;
using jalriNor.Datas.Sqlites.Orm;

namespace jalriNor.Excel
{
    public partial class KnifeGenerator : Generator
    {
        public KnifeGenerator()
            : base()
        {
        }
    }
}
