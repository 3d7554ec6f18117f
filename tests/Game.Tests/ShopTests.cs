/*
 * Exercises the emerald shop opened from the gameplay toolbar. The shop helper starts a run, adds
 * the given number of emeralds and opens the shop, and the tests then click rows by index. Each
 * purchase is checked by the emerald count and by the item count from count. Separate tests cover
 * unique items, premium items that go through the in-app store, the pause the shop window applies,
 * and the absent video ad.
 */
using UnityEngine;
using Xunit;
using static GameRun;

[Collection("game")]
public class ShopTests
{
    /// <summary>
    /// Rows are addressed by child index, i0 to i3, under one row.
    /// </summary>
    const string row = "/GUI/Shop/list/row/";


    static int count(string name)
    {
        return GM.data.inventory.get_item_count(model<ConsumableModel>(name));
    }

    static GameRun shop(int emeralds)
    {
        var game = new GameRun();
        game.run("click /Play", "wait 1");
        // Emeralds are added straight to the inventory before the shop opens, so its counter
        // starts with them.
        GM.data.inventory.add(GM.data.inventory.emerald, emeralds);
        game.run("click /GUI/Toolbar/Shop");
        return game;
    }

    [Fact]
    public void the_shop_lists_its_items_and_sells_one_for_emeralds()
    {
        var game = shop(10);
        var screen = game.host.look("/GUI/Shop");
        Assert.Contains("/GUI/Shop/emeralds: 10", screen);
        Assert.Contains(row + "i1/cost/icon_cost: 25", screen);

        // Item i0 costs 5, so 10 emeralds leave 5 and one shop_gold.
        game.run($"click {row}i0");
        Assert.Equal(5, GM.data.inventory.emerald_count);
        Assert.Equal(1, count("shop_gold"));
        Assert.Contains("/GUI/Shop/emeralds: 5", game.host.look("/GUI/Shop"));
    }

    [Fact]
    public void emeralds_must_cover_the_cost_and_a_unique_item_sells_once()
    {
        var game = shop(4);
        game.run($"click {row}i0");
        Assert.Equal(4, GM.data.inventory.emerald_count);
        Assert.Equal(0, count("shop_gold"));

        GM.data.inventory.add(GM.data.inventory.emerald, 46);
        // 4 plus 46 gives 50; the crown costs 25, and the second click buys nothing because the
        // item is unique, leaving 25.
        game.run($"click {row}i1", $"click {row}i1");
        Assert.Equal(25, GM.data.inventory.emerald_count);
        Assert.Equal(1, count("shop_crown"));
        // Once the unique item is owned, its cost label is removed from the row.
        Assert.DoesNotContain(row + "i1/cost", game.host.look("/GUI/Shop"));
    }

    [Fact]
    public void premium_items_go_to_the_store_which_refuses_them()
    {
        var game = shop(999);
        // Premium rows take no emeralds; until marked paid, the store refuses them, so neither
        // item is added.
        game.run($"click {row}i2", $"click {row}i3");
        Assert.Equal(999, GM.data.inventory.emerald_count);
        Assert.Equal(0, count("shop_emeralds") + count("shop_chest"));

        ((StoreInApp)Services.in_app).mark_paid("shop_emeralds");
        game.run($"click {row}i2");
        Assert.Equal(1, count("shop_emeralds"));
    }

    [Fact]
    public void the_shop_pauses_the_main_layer_until_it_closes()
    {
        var game = shop(0);
        var time = Core.Layer.main.time;
        game.run("wait 1");
        Assert.True(Core.Layer.main.is_paused);
        Assert.Equal(time, Core.Layer.main.time);

        game.run("click /GUI/Shop/close", "wait 1");
        Assert.False(Engine.Find("/GUI/Shop").activeSelf);
        Assert.False(Core.Layer.main.is_paused);
        Assert.True(Core.Layer.main.time > time);
    }

    [Fact]
    public void no_video_ad_is_offered_and_show_ad_grants_nothing()
    {
        var game = new GameRun();
        game.run("click /Play", "wait 1");
        // The ads button is inactive, so the click fails with this message instead of running.
        Assert.Contains("no active object at /GUI/Toolbar/Ads", game.run("click /GUI/Toolbar/Ads"));

        // Calling show_ad directly still grants no ad_reward buff.
        Engine.Find("/GUI/Toolbar/Ads").GetComponent<VideoAdsButton>().show_ad();
        game.run("wait 1");
        Assert.False(GM.data.buffs.has(model<BuffModel>("ad_reward").tid));
    }
}
