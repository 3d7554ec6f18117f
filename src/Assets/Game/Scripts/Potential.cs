/*
 * A mastery the player owns, pairing its model with a slot index and a level. Damage comes from
 * GM.parameters, scaled by a runtime multiplier. The price of the next purchase is cached and
 * recomputed only when the level or the configured purchase mode changes. level_up then advances
 * by the count that price was computed for.
 */
using System;
using UnityEngine;

[System.Serializable]
public class Potential : Item<PotentialModel>, ISerializationCallbackReceiver
{
        public const double cost_multiplyer = 1.15;

        [SerializeField] int index;
        [SerializeField] int level;

        /// <summary>
        /// Not serialized: OnAfterDeserialize recreates it at 1.0, so modifiers must be added again
        /// after loading.
        /// </summary>
        MutableDouble damage_modifier;
        double cost;
        int cost_level = -1;
        int cost_count = -1;

        public Potential(PotentialModel model, int _index)
        {
                _model = model;
                model_name = model.name;
                index = _index;
                level = 1;
                damage_modifier = new MutableDouble(1.0);
        }

        /********************
         * public interface *
         *******************/
        public int get_index()
        {
                return index;
        }

        public int get_level()
        {
                return level;
        }

        public double get_damage()
        {
                // The index used for damage is never below GM.mastery_index_shift: with a shift of
                // 2, index 0 reads the same row as index 2.
                var i = Math.Max(GM.mastery_index_shift, index);
                return GM.parameters.mastery_damage(i, level) * damage_modifier.value;
        }

        public double get_damage(int level)
        {
                var i = Math.Max(GM.mastery_index_shift, index);
                return GM.parameters.mastery_damage(i, level) * damage_modifier.value;
        }

        public double get_damage_per_level()
        {
                var i = Math.Max(GM.mastery_index_shift, index);
                return GM.parameters.mastery_damage(i, 1) * damage_modifier.value;
        }

        public double get_cost()
        {
                if (cost_level != level || cost_count != GM.data.config.get_mastery_mode()) {
                        recalculate_cost();
                }
                return cost;
        }

        public int get_buy_count()
        {
                return cost_count;
        }

        public void recalculate_cost()
        {
                cost_count = GM.data.config.get_mastery_mode();
                // int.MaxValue asks for as many levels as can be bought, which mastery_max_count
                // works out; a count of 0 is still priced as one level.
                if (cost_count == int.MaxValue) {
                        cost_count = GM.parameters.mastery_max_count(index, level, cost_multiplyer);
                }
                cost = GM.parameters.mastery_cost(index, level, level + Math.Max(1, cost_count), cost_multiplyer);
                cost_level = level;
        }

        public void level_up()
        {
                // Adds the count from the last recalculate_cost, so get_cost must have run since
                // the level or mode last changed.
                level += cost_count;
                recalculate_cost();
        }

        public void set_level(int lvl)
        {
                level = lvl;
                recalculate_cost();
        }

        public void add_damage_modifier(MutableDouble.Modifier modifier)
        {
                damage_modifier.add_multiplicative_mod(modifier);
        }

        public void OnAfterDeserialize()
        {
                damage_modifier = new MutableDouble(1.0);
                // -1 never matches a level, which forces the next get_cost to recompute.
                cost_level = -1;
        }

        public void OnBeforeSerialize() {}
}
