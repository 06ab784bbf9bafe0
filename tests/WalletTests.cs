/*
 * Each fact resets with a quiet map, opens the store through OpenStore, taps its buttons and reads
 * the wallet, the coin label and the scroll length. payForTest decides whether a tapped purchase
 * is paid. WithSavedSettings and Restart check what the wallet keeps.
 */
using System.Linq;
using PriveLio;
using PriveLio.Store;
using UnityEngine;
using Xunit;
using static TestGame;

/// <summary>
/// The wallet and the billing stand-in: the store popup's purchases and restore, and the wallet
/// kept over a restart.
/// </summary>
public class WalletTests
{
    /// <summary>
    /// The store, opened from the coin counter in play.
    /// </summary>
    static StorePopupHandler OpenStore()
    {
        // The coin counter is tapped in play, so a level must be running first.
        Play(Level(1));
        Tap("OnClickCoin");
        return Popup<StorePopupHandler>();
    }

    [Fact]
    public void StoreListsEveryItemAndAnUnpaidPurchaseOrRestoreGrantsNothing()
    {
        Reset(true);
        var store = OpenStore();
        Assert.All(store.storeItems, item => Assert.True(item.gameObject.activeSelf));
        // Five rows at 1.875 plus 0.2 gives 9.575.
        Assert.Equal(5 * 1.875f + 0.2f, store.scroll.ContentLength, 3);
        Assert.Equal("500", store.coin.text);

        Assert.True(Program.Tap("COIN_PACK_1"));
        Assert.True(Program.Tap("REMOVE_ADS"));
        Assert.Contains("UncleBill.AskForBuy : iap.removeads", Debug.Logs);
        // An unpaid purchase is asked for and logged, but the scene is not left blocked and
        // nothing is granted.
        Assert.False(Scene.IsBlocked);
        Assert.Equal(500, Wallet.GetItemCount("coin"));
        Assert.Null(Wallet.Get("remove_ads"));

        Assert.True(Program.Tap("Restore"));
        Assert.False(Scene.IsBlocked);
        // Restore sets the restored flag even though nothing comes back.
        Assert.Equal(1, PlayerPrefs.GetInt("PriveLioPlatform.UncleBill.Restored"));
        Assert.Equal(500, Wallet.GetItemCount("coin"));
        Assert.Null(Wallet.Get("remove_ads"));
    }

    [Fact]
    public void PaidPurchaseCountsTheCoinsUpAndHidesAnOwnedNonConsumable()
    {
        Reset(true);
        UncleBill.payForTest = true;
        var store = OpenStore();

        Assert.True(Program.Tap("COIN_PACK_2"));
        Assert.Equal(2300, Wallet.GetItemCount("coin"));
        // After one frame the label moves from 500 by a tenth of the 1,800 gap, reaching 680.
        Engine.Step(1f / 30f);
        // A tenth of the gap a frame.
        Assert.Equal("680", store.coin.text);
        Engine.Run(3f);
        Assert.Equal("2,300", store.coin.text);

        Assert.True(Program.Tap("REMOVE_ADS"));
        Assert.Equal(1, Wallet.GetItemCount("remove_ads"));
        Assert.False(store.storeItems.Single(i => i.storeItem == STOREITEM.REMOVE_ADS).gameObject.activeSelf);
        // Owning the non-consumable hides its row, so the scroll shrinks to four rows.
        Assert.Equal(4 * 1.875f + 0.2f, store.scroll.ContentLength, 3);
    }

    [Fact]
    public void NewPlayerGetsTheStartItemsOnceAndTheWalletSurvivesARestart()
    {
        WithSavedSettings(() =>
        {
            var start = Context.UncleBill.GetShopItemByID("newplayer");
            Assert.True(start.rewards.Length > 1);
            Assert.All(start.rewards, p => Assert.Equal(p.count, Wallet.GetItemCount(p.itemId)));

            Wallet.Gain(Context.UncleBill.GetShopItemByID("coinpack1"), "test");
            Wallet.Gain(Context.UncleBill.GetShopItemByID("hammer"), "test");
            Wallet.Use("honey_stick");
            Wallet.Save();
            // Not saved by its caller (as GiftPopup's grant): the settings written at quit keep it.
            Wallet.Gain("rainbow", 5, "test");
            PlayerPrefs.Save();

            // Restart reloads the settings file without Reset, so only written values survive; the
            // rainbow count comes back because PlayerPrefs.Save wrote it.
            Restart();
            Assert.Equal(1000, Wallet.GetItemCount("coin"));
            Assert.Equal(5, Wallet.GetItemCount("hammer"));
            Assert.Equal(1, Wallet.GetItemCount("honey_stick"));
            Assert.Equal(5, Wallet.GetItemCount("rainbow"));
        });
    }
}
