/*
 * Tests of ability casting, cooldowns, autocast, ability sets and buffs that drive a full game run
 * through GameRun text commands and check the results in GM.data and in screen text from
 * host.look. Each test starts with play, which enters gameplay, turns off the tutorial, learns the
 * given perks and waits a moment so the ability bar holds them. Icons and slots are picked by a
 * zero-based "[n]" suffix that lines up with get_active(n) and with the number key one above n.
 */
using UnityEngine;
using Xunit;
using static GameRun;

/// <summary>
/// The "game" collection has parallelization disabled, so these tests never run at the same time as
/// the other game test classes that reset and read the same static GM members.
/// </summary>
[Collection("game")]
public class AbilityTests
{
    /// <summary>
    /// Index [1] is the icon of get_active(1), the ability that key Alpha2 also fires.
    /// </summary>
    const string icon = "/GUI/Abilities/ability_icon(Clone)";
    /// <summary>
    /// Slot [2] in the ability window is the slot that slot_name(2) reads.
    /// </summary>
    const string slot = "/GUI/AbilityWindow/slots/ability_slot(Clone)";

    /// <summary>
    /// Learning perks here, after the tutorial is off, puts each perk's ability into the active bar
    /// before the test starts.
    /// </summary>
    static GameRun play(params string[] perks)
    {
        var game = new GameRun();
        game.run("click /Play", "wait 1");
        // Without this, tutorial prompts can pause the game and cover the icons that the test
        // clicks.
        Object.FindObjectOfType<TutorialManager>().enabled = false;
        foreach (var perk in perks)
        {
            GM.learn_skill(model<SkillModel>(perk));
        }
        // The short wait lets the bar show the abilities just learned, because tests click their
        // icons right away.
        game.run("wait 0.2");
        return game;
    }

    static string slot_name(int i)
    {
        // The ?. makes an empty slot give null, and tests assert that null to mean the slot is
        // empty.
        return GM.data.abilities.get_active(i)?.model.name;
    }

    [Fact]
    public void ability_used_from_its_icon_or_key_cools_down_and_waits_for_it()
    {
        var game = play("meteor_perk");
        var meteor = GM.data.abilities.get_active(1);
        Assert.Equal("meteor", meteor.model.name);
        game.run("click " + icon + "[1]");
        Assert.NotNull(Object.FindObjectOfType<Meteor>());
        var screens = "";
        // Six 0.1 s samples are joined so the cooldown label is caught in at least one frame,
        // whatever frame the text refreshes on.
        for (int i = 0; i < 6; i++)
        {
            screens += game.run("wait 0.1") + game.host.look();
        }

        Assert.Equal(1, meteor.get_uses());
        Assert.Contains(icon + "[1]/cooldown: 10", screens);
        // While the cooldown runs, neither the key nor the click casts again, so the use count
        // stays at 1.
        game.run("key Alpha2", "click " + icon + "[1]");
        Assert.Equal(1, meteor.get_uses());
        // The 0.6 s sampled earlier plus 9.5 s is more than the 10 s cooldown shown.
        game.run("wait 9.5");
        Assert.DoesNotContain("cooldown", game.host.look("/GUI/Abilities"));
        game.run("key Alpha2");
        Assert.Equal(2, meteor.get_uses());
    }

    [Fact]
    public void a_meteor_that_strikes_a_monster_in_its_last_frame_explodes_once()
    {
        var game = play("meteor_perk");
        GM.change_level(5);
        // The slug is placed at a fixed spot and then stunned for 9 s, so it stays where the
        // meteor lands.
        var slug = GM.scene.spawner.spawn(Resources.Load<Unit>("prefabs/monsters/slug"), new Vector3(5.37f, -2.9f, 0));
        slug.take_damage(new Damage { stun_time = 9 });
        var hp = slug.get_hp();
        game.run("key Alpha2", "wait 0.6");
        // The hp lost must be at least 5 base hits and below 10. With a base damage of 1 the range
        // is 5 to 9.99, so a second explosion, which would reach 10, fails the test.
        Assert.InRange(hp - slug.get_hp(), 5 * GM.get_base_damage(), 10 * GM.get_base_damage() - 0.01);
    }

    [Fact]
    public void right_click_sets_autocast_only_with_the_autocast_ability_and_the_meteor_then_hits_the_closest_monster()
    {
        var game = play("meteor_perk");
        var meteor = GM.data.abilities.get_active(1);
        // Without the autocast ability, a right click leaves automode off.
        game.run("rclick " + icon + "[1]");
        Assert.False(meteor.automode());

        // The autocast perk puts its ability in slot 2 and enables autocast, which the next two
        // asserts confirm before the right click is tried again.
        GM.learn_skill(model<SkillModel>("autocast_perk"));
        game.run("wait 0.2");
        Assert.Equal("autocast", slot_name(2));
        Assert.True(GM.autocast_enabled);
        game.run("rclick " + icon + "[1]");

        Assert.True(meteor.automode());
        var screens = "";
        // wait_until polls every 0.5 s for up to 20 s, and the screens are added up so that a
        // short-lived ": -5" label seen at any poll still counts.
        Assert.True(game.wait_until(() => (screens += game.host.look()).Contains(": -5"), 20));
        Assert.True(meteor.get_uses() > 0);
        Assert.False(meteor.cooldown.is_ready);
    }

    [Fact]
    public void dragging_in_the_window_equips_switches_sets_and_refuses_a_slot_on_cooldown()
    {
        var game = play("autocast_perk", "meteor_perk", "practive_perk");
        Assert.Null(slot_name(3));
        game.run("click /GUI/AbilitiesBtn");
        Assert.True(Engine.Find("/GUI/AbilityWindow").activeSelf);

        // Dropping row c on slot 2 replaces what the slot held with practive.
        game.run("drag /GUI/AbilityWindow/list/row/c " + slot + "[2]");
        Assert.Equal("practive", slot_name(2));
        // After switching to set 2, the same slot gets meteor, and the switches that follow show
        // that each set keeps its own slot 2.
        game.run("click /GUI/AbilityWindow/set2", "drag /GUI/AbilityWindow/list/row/b " + slot + "[2]");
        Assert.Equal("meteor", slot_name(2));
        game.run("click /GUI/AbilityWindow/set1");
        Assert.Equal("practive", slot_name(2));
        game.run("click /GUI/AbilityWindow/set2");
        Assert.Equal("meteor", slot_name(2));

        // Alpha3 casts meteor from slot 2, and a drag onto a slot whose ability is cooling down is
        // refused, so meteor stays.
        game.run("key Alpha3", "drag /GUI/AbilityWindow/list/row/c " + slot + "[2]");
        Assert.Equal("meteor", slot_name(2));
        Assert.Equal("autocast", slot_name(1));
        Assert.Equal("attack", slot_name(0));
    }

    [Fact]
    public void a_set_brings_back_the_abilities_it_held()
    {
        var game = play("autocast_perk", "meteor_perk", "practive_perk");
        // This drops onto the ability bar icon instead of a window slot, and it still changes slot
        // 1 of the set now shown.
        game.run("click /GUI/AbilitiesBtn", "click /GUI/AbilityWindow/set2", "drag /GUI/AbilityWindow/list/row/c " + icon + "[1]");
        Assert.Equal("practive", slot_name(1));
        game.run("click /GUI/AbilityWindow/set1");
        Assert.Equal("autocast", slot_name(1));
    }

    [Fact]
    public void an_ability_moved_to_an_empty_slot_leaves_its_old_slot_in_the_set()
    {
        var game = play("autocast_perk");
        // Moving autocast from slot 1 to the empty slot 2 leaves slot 1 of set 1 empty.
        game.run("click /GUI/AbilitiesBtn", "click /GUI/AbilityWindow/set1", "drag /GUI/AbilityWindow/list/row/a " + slot + "[2]");
        Assert.Null(slot_name(1));
        game.run("click /GUI/AbilityWindow/set2");
        GM.learn_skill(model<SkillModel>("meteor_perk"));
        GM.learn_skill(model<SkillModel>("practive_perk"));
        game.run("wait 0.2", "drag /GUI/AbilityWindow/list/row/c " + slot + "[2]");
        Assert.Equal("practive", slot_name(2));
        // Set 1 keeps autocast in slot 2 where it was moved, and its freed slot 1 now holds
        // meteor, which was learned while set 2 was shown.
        game.run("click /GUI/AbilityWindow/set1");
        Assert.Equal("meteor", slot_name(1));
        Assert.Equal("autocast", slot_name(2));
    }

    [Fact]
    public void the_weapon_tip_names_the_duration_of_its_ult()
    {
        var game = play("weapon_ult", "autocast_perk");
        game.run("rclick " + icon);
        // The tooltip opened by the right click has to include the ult's duration line.
        Assert.Contains(": Duration", game.host.look("/UI/Tooltip"));
    }

    [Fact]
    public void buff_from_an_ability_shows_with_its_time_and_ends_with_its_modifier_removed()
    {
        var game = play("practive_perk");
        var damage = GM.damage_modifier.value;
        game.run("click " + icon + "[1]");

        Assert.Equal(damage * 2, GM.damage_modifier.value);
        // The timer is printed with two digits, so 5 s later it reads "05".
        Assert.Contains("/GUI/Buffs/buff_icon(Clone)/timer: 10", game.host.look("/GUI/Buffs"));
        game.run("wait 5");
        Assert.Contains("/timer: 05", game.host.look("/GUI/Buffs"));
        game.run("wait 4");
        // At 9 s the 10 s buff is still active, so the doubled modifier stays until the next wait
        // passes its end.
        Assert.Equal(damage * 2, GM.damage_modifier.value);
        game.run("wait 1.5");
        Assert.Equal("", game.host.look("/GUI/Buffs"));
        // When the buff ends, its modifier is taken off and the damage returns to the value read
        // before the cast.
        Assert.Equal(damage, GM.damage_modifier.value);
    }

    [Fact]
    public void buffs_prolong_or_reset_as_their_model_says_and_the_permanent_debuff_stays()
    {
        var game = play();
        var swiftness = model<BuffModel>("swiftness");
        var rage = model<BuffModel>("rage");
        GM.data.buffs.activate_buff(swiftness);
        GM.data.buffs.activate_buff(rage);
        GM.data.buffs.activate_buff(GameParams.instance.inventory_debuff);
        game.run("wait 2");
        // Activating both buffs again shows the two rules: swiftness adds to its remaining time,
        // while rage restarts at exactly 10.
        GM.data.buffs.activate_buff(swiftness);
        GM.data.buffs.activate_buff(rage);

        Assert.InRange(GM.data.buffs.get_item(swiftness.tid).seconds_left, 58, 59);
        Assert.Equal(10, GM.data.buffs.get_item(rage.tid).seconds_left);
        game.run("wait 10.5");
        Assert.False(GM.data.buffs.has(rage.tid));
        Assert.True(GM.data.buffs.has(GameParams.instance.inventory_debuff.tid));
        // Rage has expired, so the buff panel lists only swiftness and the permanent inventory
        // debuff.
        Assert.Equal(2, game.host.look("/GUI/Buffs").Split('\n').Length);

        GM.session.save();
        new GameRun(game.save_dir).run("click /Play", "wait 1");
        // About 58.5 s minus the 10.5 s waited gives about 48, so the reloaded save carries the
        // remaining time over instead of restarting the buff.
        Assert.InRange(GM.data.buffs.get_item(swiftness.tid).seconds_left, 46, 48);
    }
}
