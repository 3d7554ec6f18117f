/*
 * Ground pet that walks left and right collecting drops and gaining XP for every coin collected.
 * It tracks dropped items in two lists, pickups (pickable items, consumables, equipment and
 * tablets) and treasure bags. When idle it chooses a target in this order: a bag overlapping its
 * box, then the nearest bag, then the nearer of the leftmost and rightmost pickups. Reaching a bag
 * switches to the bag state, in which it hits the bag repeatedly through the invoker until the bag
 * is no longer valid. Pickups are collected by trigger contact. Its pet level sets the global coin
 * bonus.
 */
using System.Collections.Generic;
using UnityEngine;

public class Chicken : PetCore {
    /// <summary>
    /// stay is idle and searching, move walks toward target_point, and bag repeatedly hits a
    /// treasure bag.
    /// </summary>
    enum State {
        stay,
        move,
        bag
    }

    [SerializeField] BoxCollider2D box = null;
    [SerializeField] float speed;
    [SerializeField] float attack_time;
    [SerializeField] float floor = 0;
    [SerializeField] double gold_per_lvl;

    int move_hash;
    int stay_hash;
    int attack_hash;
    State state;

    /// <summary>
    /// Both lists are pruned lazily in find_target once entries no longer exist, cannot update or
    /// are removed.
    /// </summary>
    List<DropableItem> bags = new List<DropableItem>();
    List<DropableItem> picks = new List<DropableItem>(20);

    DropableItem target;
    /// <summary>
    /// Only the x coordinate changes while walking.
    /// </summary>
    float target_point;
    bool is_moving = false;

    protected override void Awake() {
        base.Awake();
        position = transform.position;
        move_hash = Animator.StringToHash("move");
        stay_hash = Animator.StringToHash("stay");
        attack_hash = Animator.StringToHash("attack");
        // Starts idle, so the first update_frame searches for a target.
        stop();
        DropableItem.on_item_dropped.add(on_item_dropped);
        GM.on_coin.add(on_coin);
    }

    protected override void OnDestroy() {
        base.OnDestroy();
        DropableItem.on_item_dropped.remove(on_item_dropped);
        GM.on_coin.remove(on_coin);
        // Restores the neutral coin bonus so coins dropped after the chicken leaves get no pet
        // bonus.
        Pet.coin_bonus = 1;
    }

    protected override void on_xp() {
        base.on_xp();
        // Level 5 with gold_per_lvl 0.1 gives a coin bonus of 1.5, applied in Coin.drop to every
        // later coin.
        Pet.coin_bonus = 1 + get_bonus_value(GM.data.pets.get_level());
    }

    public override double get_bonus_value(int level) {
        return level * gold_per_lvl;
    }

    void on_coin() {
        GM.data.pets.add_xp(xp_per_action);
    }

    /// <summary>
    /// Each hit schedules the next one after attack_time, forming a loop that ends through
    /// stop_attack once the bag is invalid.
    /// </summary>
    void attack(float t) {
        if (valid_target()) {
            state = State.bag;
            target.interact();
            play_animation(attack_hash, true);
            invoker.add(new PreciseInvokeMethod(attack_time, attack, timeline));
        } else {
            stop_attack();
        }
    }

    void stop_attack() {
        invoker.clear();
        stop();
    }

    public override void update_frame() {
        invoker.update();

        // Also ends the hitting loop if the bag becomes invalid between scheduled hits.
        if (state == State.bag) {
            if (!valid_target()) {
                stop();
                invoker.clear();
            }
        } else if (state == State.move) {
            // A null target means walking to a bare point, such as the walk-in after summon; a
            // non-null target is followed only while it stays valid.
            if (target == null || valid_target()) {
                var delta = target_point - position.x;
                var shift = speed * timeline.delta_time;
                
                // Moves at most speed * delta_time per frame and snaps onto the point when it is
                // closer than one step, e.g. 0.3 away with a 0.5 step.
                if (Mathf.Abs(delta) > shift) {
                    position.x +=  shift * Mathf.Sign(delta);
                } else {
                    position.x = target_point;
                    // Only bags are attacked on arrival; pickups are taken by contact, so arriving
                    // at one just goes idle and the next frame searches again.
                    if (target is TresureBag) {
                        attack(timeline.time);
                    } else {
                        stop();
                    }
                }
                transform.position = position;
            } else {
                stop();
            }
        } else {
            find_target();
        }
    }

    void find_target() {
        var close_bag_found = false;
        var forced_bag = false;
        DropableItem closest_bag = null;
        var bounds = box.bounds;

        // Backward iteration keeps RemoveAt from skipping entries; the loop ends early once an
        // overlapping bag is found.
        for(int i = bags.Count - 1; i > -1 && !forced_bag; --i) {
            if (bags[i].exists && bags[i].can_be_updated && !bags[i].is_removed) {
                var item = bags[i];
                if (item.interactable) {
                    if (Matan.overlap(item.get_bounds(), bounds)) {
                        closest_bag = item;
                        forced_bag = true;
                    } else if (!close_bag_found || Mathf.Abs(closest_bag.position.x - position.x) > Mathf.Abs(item.position.x - position.x)) {
                        closest_bag = item;
                    }
                    // Bags that still exist but are not interactable stay in the list and are not
                    // chosen.
                    close_bag_found = true;
                }
            } else {
                bags.RemoveAt(i);
            }
        }

        
        // Any valid bag takes priority over every pickup.
        if (close_bag_found) {
            find_bag(closest_bag);
            return;
        }

        DropableItem left = null;
        DropableItem right = null;
        var item_found = false;

        // A single pass tracks both the leftmost and the rightmost valid pickup.
        for(int i = picks.Count - 1; i > -1; --i) {
            if (picks[i].exists && picks[i].can_be_updated && picks[i].interactable && !picks[i].is_removed) {
                var item = picks[i];
                if (!item_found || left.position.x > item.position.x) {
                    left = item;
                }

                if (!item_found || right.position.x < item.position.x) {
                    right = item;
                }
                item_found = true;
            } else {
                picks.RemoveAt(i);
            }
        }

        if (item_found) {
            // Heads to whichever extreme is closer, e.g. at x 0 with pickups at -2 and 5 it goes
            // left; a tie goes right, and pickups in between are collected on the way by contact.
            if (Mathf.Abs(left.position.x - position.x) < Mathf.Abs(right.position.x - position.x)) {
                target = left;
                move_to(left.position.x);
            } else {
                target = right;
                move_to(right.position.x);
            }
        }
    }

    void find_bag(DropableItem bag) {
        target = bag;
        move_to(bag.position.x);
    }

    void move_to(float x) {
        // Faces the sprite toward the destination; Mathf.Sign returns 1 for 0, so a zero distance
        // faces right.
        transform.localScale = new Vector3(Mathf.Sign(x - position.x), 1, 1);
        play_animation(move_hash);
        state = State.move;
        target_point = x;
    }

    void stop() {
        target = null;
        play_animation(stay_hash);
        state = State.stay;
    }

    /// <summary>
    /// Contact collection works in every state, including while walking toward a bag.
    /// </summary>
    void OnTriggerStay2D(Collider2D other) {
        var item = other.GetComponent<DropableItem>();
        if (item != null && item.interactable) {
            if (is_pichup(item)) {
                item.interact();
            }
        }
    }

    void on_item_dropped(DropableItem item) {
        if (is_pichup(item)) {
            picks.Add(item);
        } else if (item is TresureBag) {
            bags.Add(item as TresureBag);
            // A new bag takes over only when the current target is null or invalid; otherwise it
            // waits in the list.
            if (!valid_target()) {
                find_bag(item as TresureBag);
            }
        }
    }

    bool valid_target() {
        return target != null && target.exists && target.can_be_updated && target.interactable && !target.is_removed;
    }

    bool is_pichup(DropableItem item) {
        return item is PickableItem || item is ConsumableDrop || item is EquipmentDrop || item is Tablet || item is CooldownTablet;
    }

    /// <summary>
    /// Places the new copy at the left edge of the enemy field at floor height and walks it toward
    /// a point 10 units past the scene's right bound with no target, until a bag or arrival changes
    /// its state.
    /// </summary>
    public override PetCore summon() {
        var pet = base.summon();
        var chicken = pet as Chicken;
        chicken.position = new Vector3(GM.scene.enemy_field.min.x, floor);
        chicken.transform.position = chicken.position;
        chicken.move_to(GM.scene.bounds.max.x + 10);
        return pet;
    }
}
