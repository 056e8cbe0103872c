using jalriNor.Datas.Sqlites.Orm;

namespace jalriNor.Legion.Routers.Common
{
	/// <summary>
	/// The data slot of the router: the loaded data model.
	/// </summary>
	public class SqliteProvider
	{
		public SqliteOrmModel model;

		public SqliteProvider(SqliteOrmModel model)
		{
			this.model = model;
		}
	}
}
