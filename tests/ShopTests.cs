using Player;
using Xunit;

/// <summary>
/// The shop, played in this process: only a test's own call can set the billing stand-in to pay.
/// </summary>
[Collection("InProcess")]
public class ShopTests : InProcess
{
	[Fact]
	public void PackPaysNothingUnlessBillingIsSetToPay()
	{
		GamePlayer player = new GamePlayer();
		player.Start(UnityEngine.Application.persistentDataPath);
		Assert.True(player.RunUntil("MainState", 60f));
		string error;
		player.Command("tap main_page_addbutton", out error);
		Assert.Equal("ShopState", player.CurrentState());

		player.Command("tap shop_price2/shop_buybutton", out error);
		Assert.Null(error);
		Assert.Contains("main_page_num_gold: 50\n", player.Screen());
		// A reload of the purchase listener leaves one listening: the pack below pays once.
		UnityEngine.GameObject handlers = jalriNor.Unity.UnityHandler.Instance.gameObject;
		UnityEngine.Object.Destroy(handlers.GetComponent<KnifeUnityHandler>());
		handlers.AddComponent<KnifeUnityHandler>();
		UnityEngine.EngineLoop.Frame();
		try
		{
			DoodlePlatform.SetBillingPaysForTests(true);
			player.Command("tap shop_price2/shop_buybutton", out error);
		}
		finally
		{
			DoodlePlatform.SetBillingPaysForTests(false);
		}
		Assert.Contains("main_page_num_gold: 550\n", player.Screen());
		Assert.Equal(550, GameData.Instance.GetItemInfo(GameData.ID_GOLD).count);
		// The states' holders listen on the shared event bus: take them down for the next tests.
		NGUIManager.Instance.ClearState();
	}
}
