using System;
using System.Collections.Generic;

namespace jalriNor.Datas.Sqlites.Orm
{
    /// <summary>
    /// Lists the tables of a database; the model creates and upgrades each from its data file.
    /// </summary>
    public abstract class Generator
    {
        public abstract List<GenerateInfo> GetGenerateInfos();
    }

    /// <summary>
    /// One table: the row type (table name = type name, columns = its public fields) and the data
    /// file (CSV under Resources/Data) holding its shipped rows.
    /// </summary>
    public class GenerateInfo
    {
        public readonly Type type;
        public readonly string dataFile;

        public GenerateInfo(Type type, string dataFile)
        {
            this.type = type;
            this.dataFile = dataFile;
        }
    }

    /// <summary>
    /// A table row identified by its key.
    /// </summary>
    public interface IDataItem<K>
    {
        K DataId { get; set; }
    }
}
