/*
 * Tests of drops, the inventory window, equipping, selling, autosell and consumables, run through
 * GameRun commands. Drops are created in code and clicked only after land sees their collider
 * enabled. Window elements are addressed by path, and "first" is the cell in row 0, column 0 of
 * the item list.
 */
using System.Linq;
using System.Text;
using UnityEngine;
using Xunit;
using static GameRun;

[Collection("game")]
public class InventoryTests
{
    const string window = "/GUI/Inventory";
    const string first = "/GUI/Inventory/List/R0/I0";

    static Equipment equipment(string name)
    {
        var item = new Equipment(model<EquipmentModel>(name), 1, 7);
        GM.add_item(item);
        return item;
    }

    /// <summary>
    /// A drop can be clicked only once its collider is enabled. land keeps playing for up to 8 s,
    /// following tutorial prompts, until that is true.
    /// </summary>
    static void land(GameRun game, string path)
    {
        Assert.True(game.play_until(() => Engine.Find(path).GetComponent<Collider2D>().enabled, 8));
    }

    static GameRun play()
    {
        var game = new GameRun();
        game.run("click /Play", "wait 1");
        return game;
    }

    [Fact]
    public void chest_opens_into_coins_and_an_item_that_goes_to_the_inventory()
    {
        var game = play();
        GM.learn_skill(model<SkillModel>("easy_autocoin"), true);
        GM.drop.chest(Vector3.zero);
        land(game, "/chest(Clone)");
        // After the chest is opened, the 3 s wait lets its coins and item drop out.
        game.run("click /chest(Clone)", "wait 3");
        var gold = GM.data.gold.get_value();

        Assert.Equal(1, GM.data.chests.get_value());
        land(game, "/equipment(Clone)");
        game.run("click /equipment(Clone)", "wait 1");
        Assert.Equal(1, GM.data.inventory.equipment_count);
        Assert.Contains("New item", game.host.look("/GUI/Messages"));
        // Gold read just after the chest opened keeps rising within 10 s as the coins are
        // collected.
        Assert.True(game.wait_until(() => GM.data.gold.get_value() > gold, 10));
    }

    [Fact]
    public void drops_heal_give_coins_buff_and_gems_and_a_full_inventory_warns_first()
    {
        var game = play();
        GM.data.hp.take_damage(5);
        var hp = GM.data.hp.get_value();
        GM.drop.heal_potion(Vector3.zero);
        land(game, "/heal_potion(Clone)");
        game.run("click /heal_potion(Clone)");
        Assert.True(GM.data.hp.get_value() > hp);

        GM.drop.bag(Vector3.zero);
        land(game, "/bag(Clone)");
        var coins = Object.FindObjectsOfType<Coin>().Length;
        // The bag is clicked twice, and the number of Coin objects has to grow.
        game.run("click /bag(Clone)", "click /bag(Clone)");
        Assert.True(Object.FindObjectsOfType<Coin>().Length > coins);

        GM.drop.drop_item(Object.Instantiate(Resources.Load<Tablet>("prefabs/drops/tablet")), Vector3.zero);
        land(game, "/tablet(Clone)");
        game.run("click /tablet(Clone)");
        Assert.True(GM.data.buffs.has(model<BuffModel>("might_tablet").tid));

        GM.drop.consumable(GM.drop.raw_ruby_prefab, Vector3.zero, 3);
        land(game, "/raw_ruby(Clone)");
        game.run("click /raw_ruby(Clone)");
        Assert.Equal(3, GM.data.inventory.raw_ruby_count);

        // Filling the inventory to max_equipment_count makes the next pickup hit the
        // full-inventory check.
        for (int i = 0; i < InventorySave.max_equipment_count; i++)
        {
            GM.data.inventory.add(new Equipment(model<EquipmentModel>("ring"), 1, i));
        }
        GM.drop.drop_item(model<EquipmentModel>("amulet").get_dropable_item(1), Vector3.zero);
        land(game, "/equipment(Clone)");
        game.run("click /equipment(Clone)");
        // The first click is refused with a warning, so the count stays at the 60 already held.
        Assert.Equal(60, GM.data.inventory.equipment_count);
        Assert.Contains("The inventory is full", game.host.look());
        // Showing the All tab and then clicking again takes the item anyway. The count goes past
        // the maximum to 61 and the inventory debuff is applied.
        game.run("click /GUI/InventoryTabs/All", "click /equipment(Clone)");
        Assert.Equal(61, GM.data.inventory.equipment_count);
        Assert.True(GM.data.buffs.has(GM.parameters.inventory_debuff.tid));

        GM.level_data.start_level(30);
        Assert.True(GM.level_data.is_boss_level);
    }

    [Fact]
    public void an_item_dragged_onto_its_slot_is_equipped_and_sold_by_right_click_and_bought_back()
    {
        var game = play();
        var razor = equipment("razor");
        // The baseline multiplies the damage modifier by the chest coin modifier, so a weapon
        // effect on either one changes the product.
        var damage = GM.damage_modifier.value * GM.chest_coin_value.modify(1);
        game.run("click /GUI/Toolbar/Inventory", "wait 0.5");

        // A razor dropped on the neck slot is refused, and slot -1 means the item is not equipped.
        game.run($"drag {first} {window}/Slots/Neck");
        Assert.Equal(-1, razor.slot);
        game.run($"drag {first} {window}/Slots/Weapon");
        Assert.Equal(InventorySave.weapon_slot, razor.slot);
        Assert.False(Engine.Find("/Wolf/hand_weapon").GetComponent<SpriteRenderer>().enabled);
        Assert.NotEqual(damage, GM.damage_modifier.value * GM.chest_coin_value.modify(1));

        // Dragging the weapon back to the list unequips it and returns the product to the
        // baseline, within 6 decimals.
        game.run($"drag {window}/Slots/Weapon /GUI/InventoryTabs/All");
        Assert.Equal(-1, razor.slot);
        Assert.Equal(damage, GM.damage_modifier.value * GM.chest_coin_value.modify(1), 6);

        var gold = GM.data.gold.get_value();
        // Right-clicking a list item sells it for get_cost, and Trash then buys it back for the
        // same amount.
        game.run($"rclick {first}");
        Assert.Equal(0, GM.data.inventory.equipment_count);
        Assert.Equal(gold + razor.get_cost(), GM.data.gold.get_value());
        game.run($"click {window}/Trash");
        Assert.Equal(gold, GM.data.gold.get_value());
        Assert.Equal(1, GM.data.inventory.equipment_count);
    }

    [Fact]
    public void autosell_sells_the_chosen_tiers_below_the_level_but_not_locked_or_equipped_items()
    {
        var game = play();
        var locked = equipment("ring");
        var worn = equipment("ring");
        var kept = equipment("amulet");
        var sold = equipment("ring");
        // Holding the first ring for 1.2 s locks it against autosell. The second ring is dragged
        // to Ring2, which is slot index 3.
        game.run("click /GUI/Toolbar/Inventory", $"hold {first} 1.2", $"drag /GUI/Inventory/List/R0/I1 {window}/Slots/Ring2");
        Assert.True(locked.block_autosell);
        Assert.Equal(3, worn.slot);

        // Tier0 and two presses of Plus set the level shown to 2, but the config does not change
        // until Apply.
        game.run("click /GUI/InventoryTabs/Settings", $"click {window}/Settings/Tier0", $"click {window}/Settings/Plus", $"click {window}/Settings/Plus");
        Assert.Contains("2", game.host.look($"{window}/Settings"));
        Assert.Equal(0, GM.data.config.autosell);
        game.run($"click {window}/Settings/Apply", "wait 1");

        Assert.Equal(1, GM.data.config.autosell);
        Assert.Equal(2, GM.data.config.sell_level);
        // Of the four items, only the ring that is neither locked nor worn is sold. The amulet
        // stays.
        Assert.Equal(3, GM.data.inventory.equipment_count);
        Assert.DoesNotContain(sold, Enumerable.Range(0, 3).Select(GM.data.inventory.get_equipment));
        Assert.Contains(kept, Enumerable.Range(0, 3).Select(GM.data.inventory.get_equipment));
    }

    [Fact]
    public void the_wheel_scrolls_a_long_list_and_the_tip_shows_the_item_then_under_the_mouse()
    {
        var game = play();
        for (int i = 1; i <= 35; i++)
        {
            // These 35 rings make the list long enough to scroll.
            GM.data.inventory.add(new Equipment(model<EquipmentModel>("ring"), i, 7));
        }
        game.run("click /GUI/Toolbar/Inventory", $"click {first}");
        Assert.Contains("Level 1\n", game.host.look("/UI/Tooltip"));
        game.run("scroll -1", "wait 1", "scroll -1", "wait 1");
        // After two wheel steps, the tooltip describes the item now under the mouse instead of the
        // first one.
        Assert.Contains("Level 7\n", game.host.look("/UI/Tooltip"));
    }

    [Fact]
    public void modifier_data_round_trips_values_that_print_with_a_fraction()
    {
        var data = new ParameterModifier.ModData();
        var text = new StringBuilder();
        data.value = 0.15f;
        data.modifier_id = 300;
        data.serialize(text);
        var read = new ParameterModifier.ModData();
        read.deserialize(text.ToString());
        Assert.Equal(300, read.modifier_id);
        // The float is compared to 4 decimals, because a value like 0.15 goes through a text form
        // with a fraction.
        Assert.Equal(0.15f, read.value, 4);
    }

    [Fact]
    public void clicking_a_consumable_uses_it_and_its_count_goes_down()
    {
        var game = play();
        GM.data.inventory.add(model<ConsumableModel>("coin_pouch"), 2);
        var gold = GM.data.gold.get_value();
        game.run("click /GUI/Toolbar/Inventory", "click /GUI/InventoryTabs/Consumables", $"click {first}");

        // One coin pouch adds 50 coin values to gold, and its cell's count falls from 2 to 1.
        Assert.Equal(gold + Numbers.coin_value() * 50, GM.data.gold.get_value());
        Assert.Contains($"{first}/coun_field: 1", game.host.look(window));
    }

    [Fact]
    public void each_consumable_kind_has_its_effect_and_only_in_the_gameplay_scene()
    {
        var game = play();
        var inventory = GM.data.inventory;
        // use adds one of the named consumable and uses it at once, so each effect can be checked
        // alone.
        void use(string name)
        {
            inventory.add(model<ConsumableModel>(name));
            inventory.consume_item(inventory.get_item(model<ConsumableModel>(name).tid));
        }

        use("emerald_bag");
        Assert.Equal(20, inventory.emerald_count);
        use("gem_pouch");
        Assert.Equal(2, inventory.sapphire_count + inventory.topaz_count);
        // The 4 raw rubies added here are what the converter turns into 4 rubies.
        inventory.add(inventory.raw_ruby, 4);
        use("ruby_converter");
        Assert.Equal(4, inventory.rubies_cuont);
        Assert.False(model<ConsumableModel>("ruby_altar").can_use());
        use("starter_kit");
        Assert.True(GM.data.skills.has(model<SkillModel>("easy_autocoin").tid));
        use("royal_chest");
        Assert.Equal(3, Object.FindObjectsOfType<EquipmentDrop>().Length);

        var damage = GM.damage_modifier.value;
        use("war_totem");
        Assert.Equal(damage * 1.1, GM.damage_modifier.value, 6);
        // The war totem stays in the inventory after it is used, so its count is still 1.
        Assert.Equal(1, inventory.get_item_count(model<ConsumableModel>("war_totem")));

        GM.data.gold.change_value(1000);
        // Levelling mastery 0 spends gold. The mastery potion then refunds gold and also removes
        // the skill that the starter kit gave.
        GM.level_up_mastery(0);
        var gold = GM.data.gold.get_value();
        use("mastery_pot");
        Assert.True(GM.data.gold.get_value() > gold);
        Assert.False(GM.data.skills.has(model<SkillModel>("easy_autocoin").tid));

        Scenes.load_startup();
        game.run("wait 1");
        // Outside the gameplay scene, consumables such as the coin pouch cannot be used.
        Assert.False(model<ConsumableModel>("coin_pouch").can_use());
    }
}
