/*
 * Tests the soft reset and the town it leads to. One test escapes from gameplay; the others start
 * through town, which soft-resets the data and then re-enables the model filter. They buy perks
 * and items in the shop window, raise pet bonds in the nest and re-enter gameplay through the
 * lair. Purchases are gated by price, glory and achievements, and the tests unlock those gates
 * directly through GM. The last test summons pets from eggs, grows them and reloads the save to
 * see that the pet returns.
 */
using UnityEngine;
using Xunit;
using static GameRun;

[Collection("game")]
public class TownTests
{
    static GameRun town()
    {
        var game = new GameRun();
        game.run("click /Play", "wait 1");
        // The model filter is off during the soft reset and on again after the wait, so the town
        // opens with it enabled.
        GM.model_filter.enabled = false;
        GM.session.soft_reset();
        game.run("wait 0.5");
        GM.model_filter.enabled = true;
        return game;
    }

    [Fact]
    public void escape_turns_masteries_and_raw_rubies_into_rubies_and_opens_the_town()
    {
        var game = new GameRun();
        game.run("click /Play", "wait 1", "click /Escape");
        // Without soft_reset_unlock the panel reads locked and its escape button is inactive.
        Assert.Contains("The way out is locked", game.host.look("/SoftReset"));
        Assert.Equal("no active object at /SoftReset/escape\n", game.run("click /SoftReset/escape"));
        game.run("click /SoftReset/close");

        GM.learn_skill(model<SkillModel>("soft_reset_unlock"));
        GM.learn_skill(model<SkillModel>("town_hunt"));
        // Might at level 650 yields 2 rubies from masteries; added to 3 raw rubies, the escape
        // gives 5.
        GM.data.masteries.get_by_index(0).set_level(650);
        GM.data.recalculate_damage();
        GM.data.inventory.add(model<ConsumableModel>("ruby_raw"), 3);
        GM.data.gold.change_value(500);
        game.run("click /Escape");
        var panel = game.host.look("/SoftReset");
        Assert.Contains("Raw rubies to cut: 3", panel);
        Assert.Contains("Rubies from masteries: 2", panel);
        Assert.DoesNotContain("locked", panel);

        game.run("click /SoftReset/escape", "wait 0.5");
        Assert.True(Scenes.is_outside);
        // The escape resets progress, leaving gold at 0 and mastery at level 1; soft_reset_unlock
        // is kept and town_hunt is dropped.
        Assert.Equal(1, GM.data.resets);
        Assert.Equal(5, GM.data.inventory.rubies_cuont);
        Assert.Equal("Rubies add 50% damage", model<ConsumableModel>("ruby").get_description());
        Assert.Equal(0, GM.data.inventory.raw_ruby_count);
        Assert.Equal(1, GM.data.mastery_level.get_value());
        Assert.Equal(0, GM.data.gold.get_value());
        Assert.True(GM.data.skills.has(model<SkillModel>("soft_reset_unlock").tid));
        Assert.False(GM.data.skills.has(model<SkillModel>("town_hunt").tid));
    }

    [Fact]
    public void town_sells_perks_and_items_raises_bonds_and_the_lair_leads_to_the_next_run()
    {
        var game = town();
        GM.data.inventory.add(model<ConsumableModel>("ruby"), 6);
        GM.data.inventory.add(model<ConsumableModel>("emerald"), 20);
        game.run("click /House");
        // The house stays closed, and the click only shows this message.
        Assert.Contains("Nobody opens", game.host.look());

        game.run("click /Shop", "wait 0.5", "click /ShopWindow/key");
        Assert.Contains("Obtained", game.host.look("/ShopWindow/key"));
        game.run("click /ShopWindow/hunt", "click /ShopWindow/chicken_egg");
        Assert.True(GM.data.inventory.has(model<ConsumableModel>("dungeon_key").tid));
        Assert.True(GM.data.inventory.has(model<ConsumableModel>("chicken_egg").tid));
        Assert.True(GM.data.skills.is_unlocked(model<SkillModel>("town_hunt")));
        // The purchases use all 6 rubies and no emeralds.
        Assert.Equal(0, GM.data.inventory.rubies_cuont);
        Assert.Equal(20, GM.data.inventory.emerald_count);

        GM.unlock_achievment(model<AchievmentModel>("escapee"));
        game.run("click /ShopWindow", "wait 0.5", "click /Nest", "wait 0.5");
        // The bat tier is inactive, so it can't be clicked here.
        Assert.Equal("no active object at /NestWindow/bat\n", game.run("click /NestWindow/bat"));
        GM.data.inventory.add(model<ConsumableModel>("ruby"), 1);
        game.run("click /NestWindow/chicken");
        Assert.Equal(1, GM.data.pets.get_pet(0).bond);
        // One chicken bond level costs the added ruby and 2 emeralds, taking 20 down to 18.
        Assert.Equal(18, GM.data.inventory.emerald_count);

        game.run("click /NestWindow", "wait 0.5", "click /Lair", "wait 0.5", "click /LairWindow/enter", "wait 1");
        Assert.True(Scenes.is_gameplay);
        Assert.True(GM.data.abilities.is_valid_slot(0));
        Assert.Contains(model<SkillModel>("town_hunt"), GM.model_filter.skills);
        // Only town perks that were bought, such as town_hunt, enter the filtered skills of the
        // next run.
        Assert.DoesNotContain(model<SkillModel>("town_fortune"), GM.model_filter.skills);
        game.run("click /Escape");
        Assert.Contains("/SoftReset/escape: Escape", game.host.look("/SoftReset"));
    }

    [Fact]
    public void purchases_need_price_glory_and_achievements_and_bonds_stop_at_their_cap()
    {
        var game = town();
        var fortune = Engine.Find("/ShopWindow/fortune").GetComponent<ModelPurchaseBtn>();
        var chicken = Engine.Find("/NestWindow/chicken").GetComponent<EggTierButton>();
        GM.data.inventory.add(model<ConsumableModel>("emerald"), 100);
        GM.data.inventory.add(model<ConsumableModel>("ruby"), 100);
        // Without the escapee achievement the fortune perk stays locked even with enough emeralds.
        fortune.click();
        Assert.False(GM.data.skills.is_unlocked(model<SkillModel>("town_fortune")));
        GM.unlock_achievment(model<AchievmentModel>("escapee"));
        fortune.click();
        Assert.True(GM.data.skills.is_unlocked(model<SkillModel>("town_fortune")));
        fortune.click();
        // The fortune perk cost 5 emeralds, and the repeat click charged nothing.
        Assert.Equal(95, GM.data.inventory.emerald_count);

        GM.data.inventory.add(model<ConsumableModel>("chicken_egg"), 1);
        game.run("click /Nest", "wait 0.5");
        chicken.click();
        chicken.click();
        // The second click buys nothing until the wanderer and veteran achievements are unlocked.
        Assert.Equal(1, GM.data.pets.get_pet(0).bond);
        GM.unlock_achievment(model<AchievmentModel>("wanderer"));
        GM.unlock_achievment(model<AchievmentModel>("veteran"));
        chicken.click();
        chicken.click();
        chicken.click();
        Assert.Equal(Pet.max_bond, GM.data.pets.get_pet(0).bond);
        // Three bond levels were bought at 1, 2 and 3 rubies and at 2, 4 and 6 emeralds; the extra
        // clicks charged nothing once the cap was reached.
        Assert.Equal(100 - 1 - 2 - 3, GM.data.inventory.rubies_cuont);
        Assert.Equal(95 - 2 - 4 - 6, GM.data.inventory.emerald_count);
    }

    [Fact]
    public void eggs_summon_pets_that_grow_from_their_actions_and_come_back_on_continue()
    {
        var game = new GameRun();
        game.run("click /Play", "wait 1");
        GM.data.inventory.add(model<ConsumableModel>("chicken_egg"), 1);
        GM.data.inventory.add(model<ConsumableModel>("bat_egg"), 1);
        // Consuming an egg from the inventory summons its pet, here a Chicken.
        GM.data.inventory.consume_item(GM.data.inventory.get_item(model<ConsumableModel>("chicken_egg").tid));
        game.run("wait 0.5");
        Assert.NotNull(Object.FindObjectOfType<Chicken>());
        var emeralds = GM.data.inventory.emerald_count;
        GM.drop.emerald(new Vector3(2, -2, 0), 1);
        // The emerald is dropped in the field and counts only after it is collected, so frames run
        // until the count rises.
        Assert.True(game.play_until(() => GM.data.inventory.emerald_count > emeralds, 10));
        for (int i = 0; i < 20; i++)
        {
            GM.pickup_coin(1);
        }
        // Twenty coin pickups give the pet enough xp to reach level 1, which the screen shows as
        // "Pet level 2".
        Assert.Equal(1, GM.data.pets.get_level());

        game.run("click /GUI/Bottom/Skills/grid/open", "click /GUI/Perks/tabs/pet");
        var screen = game.host.look("/GUI/Perks/PetScreen");
        Assert.Contains("Pet level 2", screen);
        Assert.Contains("Bond 1", screen);
        game.run("click /GUI/Perks/PetScreen/eggs/egg1");
        Assert.Contains("summon another?", game.host.look("/UI/Dialog"));
        // Summoning the bat egg replaces the chicken and starts the pet level over at 0.
        game.run("click /UI/Dialog/yes", "wait 0.5");
        Assert.Null(Object.FindObjectOfType<Chicken>());
        Assert.NotNull(Object.FindObjectOfType<BatPet>());
        Assert.Equal(0, GM.data.pets.get_level());
        game.run("click /GUI/Perks/close");
        Assert.DoesNotContain("Pet level", game.host.look());

        GM.learn_skill(model<SkillModel>("meteor_perk"));
        // The meteor perk's key press is a pet action, so it gives the bat xp.
        game.run("key Alpha2", "wait 0.5");
        Assert.True(GM.data.pets.get_xp() > 0);
        GM.session.save();

        // Xp and the bat come back when a new run continues from the same save directory.
        var next = new GameRun(game.save_dir);
        next.run("click /Play", "wait 1");
        Assert.NotNull(Object.FindObjectOfType<BatPet>());
        Assert.True(GM.data.pets.get_xp() > 0);
    }
}
