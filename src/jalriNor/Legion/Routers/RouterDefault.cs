/*
 * Default router whose Init registers three providers under fixed keys: new scene and game-context
 * providers, and the shared EventProvider singleton.
 */
using jalriNor.Cs;
using jalriNor.Legion.Routers.Common;

namespace jalriNor.Legion.Routers
{
	public class RouterDefault : AbsRouter
	{
		public RouterDefault()
		{
		}

		protected override void Init()
		{
			this.RegisterProvider("PROVIDER_SCENE", new SceneProvider());
			this.RegisterProvider("PROVIDER_EVENT", Singleton<EventProvider>.Instance);
			this.RegisterProvider("PROVIDER_GAMECONTEXT", new GameContextProvider());
		}
	}
}
