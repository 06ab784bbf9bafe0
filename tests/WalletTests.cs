using System;
using System.Collections.Generic;
using System.Linq;
using Data;
using PriveLio;
using PriveLio.Store;
using UnityEngine;
using Xunit;
using static TestGame;

/// <summary>
/// The wallet, the shop catalogue and the billing stand-in: the store popup, the coins granted by
/// the thank-you, daily and gift popups, and the wallet's rules.
/// </summary>
public class WalletTests
{
    [Fact]
    public void StoreListsEveryItemAndAnUnpaidPurchaseOrRestoreGrantsNothing()
    {
        StartGame();
        Scene.ShowPopup("StorePopup");
        var store = Popup<StorePopupHandler>();
        Assert.All(store.storeItems, item => Assert.True(item.gameObject.activeSelf));
        Assert.Equal(5 * 1.875f + 0.2f, store.scroll.ContentLength, 3);
        Assert.Equal("500", store.coin.text);

        Assert.True(Program.Tap("COIN_PACK_1"));
        Assert.True(Program.Tap("REMOVE_ADS"));
        Assert.Contains("UncleBill.AskForBuy : iap.removeads", Debug.Logs);
        Assert.False(Scene.IsBlocked);
        Assert.Equal(500, Wallet.GetItemCount("coin"));
        Assert.Null(Wallet.Get("remove_ads"));

        Assert.True(Program.Tap("Restore"));
        Assert.False(Scene.IsBlocked);
        Assert.Equal(1, PlayerPrefs.GetInt("PriveLioPlatform.UncleBill.Restored"));
        Assert.Equal(500, Wallet.GetItemCount("coin"));
        Assert.Null(Wallet.Get("remove_ads"));
    }

    [Fact]
    public void PaidPurchaseCountsTheCoinsUpAndHidesAnOwnedNonConsumable()
    {
        StartGame();
        UncleBill.payForTest = true;
        Scene.ShowPopup("StorePopup");
        var store = Popup<StorePopupHandler>();

        Assert.True(Program.Tap("COIN_PACK_2"));
        Assert.Equal(2300, Wallet.GetItemCount("coin"));
        Engine.Step(1f / 30f);
        Assert.NotEqual("500", store.coin.text);
        Assert.NotEqual("2,300", store.coin.text);
        Engine.Run(3f);
        Assert.Equal("2,300", store.coin.text);

        Assert.True(Program.Tap("REMOVE_ADS"));
        Assert.Equal(1, Wallet.GetItemCount("remove_ads"));
        Assert.False(store.storeItems.Single(i => i.storeItem == STOREITEM.REMOVE_ADS).gameObject.activeSelf);
        Assert.Equal(4 * 1.875f + 0.2f, store.scroll.ContentLength, 3);
    }

    [Fact]
    public void GiftAndDailyGrantsSurviveARestart()
    {
        WithSavedSettings(() =>
        {
            Enter("MainScene");
            var plan = PromotionPlanner.GetUndeliveredPlan();
            Assert.Equal("welcome", plan.name);
            Scene.ShowPopup("GiftPopup", plan, result => Wallet.Save());
            Tap("Get", 4f);
            Assert.Null(Top());
            Assert.Equal(1000, Wallet.GetItemCount("coin"));
            Assert.Equal("thanks", PromotionPlanner.GetUndeliveredPlan().name);

            Scene.ShowPopup("DailyPopup");
            Assert.True(Program.Tap("dailyCells[0]"));
            int coins = Wallet.GetItemCount("coin");
            Assert.True(coins > 1000);

            Restart();
            Assert.Equal(coins, Wallet.GetItemCount("coin"));
            Assert.Equal("thanks", PromotionPlanner.GetUndeliveredPlan().name);
        });
    }

    [Fact]
    public void UseRefusesBelowZeroAndTheCallbackSeesEveryChange()
    {
        Reset();
        Assert.Null(Wallet.Get("magic_wand"));
        var changes = new List<string>();
        Wallet.itemChangedCallback += (item, count) => changes.Add(item.id + " " + count);

        Assert.False(Wallet.Use("magic_wand"));
        Wallet.Gain("magic_wand", 2, "test");
        Assert.False(Wallet.Use("magic_wand", 3));
        Assert.Equal(2, Wallet.GetItemCount("magic_wand"));
        Assert.True(Wallet.Use("magic_wand", 2));
        Assert.Equal(0, Wallet.Get("magic_wand").count);

        Assert.Equal(new[] { "magic_wand 2", "magic_wand -2" }, changes);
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

            Restart();
            Assert.Equal(1000, Wallet.GetItemCount("coin"));
            Assert.Equal(5, Wallet.GetItemCount("hammer"));
            Assert.Equal(1, Wallet.GetItemCount("honey_stick"));
            Assert.Equal(5, Wallet.GetItemCount("rainbow"));
        });
    }

    [Fact]
    public void CatalogueFindsStoreItemsByIdAndPriceIdAndPricesEveryItemInCoins()
    {
        Reset();
        foreach (STOREITEM value in Enum.GetValues(typeof(STOREITEM)))
        {
            var entry = new GameObject().AddComponent<StoreItem>();
            entry.storeItem = value;
            var shopItem = Context.UncleBill.GetShopItemByID(entry.GetStoreName());
            Assert.Same(shopItem, Context.UncleBill.GetShopItemByPriceID(shopItem.GetPriceID()));
            Assert.Equal(value != STOREITEM.REMOVE_ADS, shopItem.consumable);
        }
        foreach (BOOST_ITEM_TYPE type in Enum.GetValues(typeof(BOOST_ITEM_TYPE)))
        {
            var shopItem = Context.UncleBill.GetShopItemByID(type.ToString().ToLower());
            Assert.Equal("coin", shopItem.priceId);
            Assert.True(shopItem.price > 0);
        }
        Assert.Null(Context.UncleBill.GetShopItemByID("nothing"));
        Assert.Null(Context.UncleBill.GetShopItemByPriceID("iap.nothing"));
    }
}
