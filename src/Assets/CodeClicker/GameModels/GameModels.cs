/*
 * Loads every item model from Resources folders when constructed. Enabled models are indexed by
 * asset name and by identifier, while each category table keeps all loaded models by load
 * position. Parameter modifier prefabs are kept in a dictionary keyed by identifier. get_model
 * looks a model up by name or id and logs an error and returns null when it is missing.
 * instantiate_mod clones a modifier prefab and tunes it to the given data and level.
 */
using UnityEngine;
using System.Collections.Generic;

public class GameModels {
    
    /// <summary>
    /// Label meaning "no model"; get_model returns null for it without logging.
    /// </summary>
    public static readonly string placeholder_label = string.Empty;

    public readonly ModelTable<PotentialModel> masteries;
    public readonly ModelTable<AchievmentModel> achievments;
    public readonly ModelTable<SkillModel> skills;
    public readonly ModelTable<AbilityModel> abilities;
    public readonly ModelTable<ConsumableModel> consumables;
    public readonly ModelTable<BuffModel> buffs;
    public readonly ModelTable<EquipmentModel> equipment;

    /// <summary>
    /// Modifier prefabs by identifier; a duplicate identifier makes Add throw during construction.
    /// </summary>
    public readonly Dictionary<int, ParameterModifier> mods;
    

    private Dictionary<string, ItemModel> all_models;
    private Dictionary<int, ItemModel> ids_models;

    public GameModels() {
        all_models = new Dictionary<string, ItemModel>();
        ids_models = new Dictionary<int, ItemModel>();

        masteries = new ModelTable<PotentialModel>(load_models<PotentialModel>("masteries"));
        skills = new ModelTable<SkillModel>(load_models<SkillModel>("skills"));
        abilities = new ModelTable<AbilityModel>(load_models<AbilityModel>("abilities"));
        consumables = new ModelTable<ConsumableModel>(load_models<ConsumableModel>("consumables"));
        buffs = new ModelTable<BuffModel>(load_models<BuffModel>("buffs"));
        achievments = new ModelTable<AchievmentModel>(load_models<AchievmentModel>("achievments"));
        equipment = new ModelTable<EquipmentModel>(load_models<EquipmentModel>("equipment"));

        mods = new Dictionary<int, ParameterModifier>();
        var a = Resources.LoadAll<ParameterModifier>("modifiers");
        for(int i = 0; i < a.Length; ++i) {
            mods.Add(a[i].identifier, a[i]);
        }
    }

    public ItemModel get_model(string label) {
        if (label != placeholder_label) {
            ItemModel m;
            if (all_models.TryGetValue(label, out m)) {
                return m;
            } else {
                Debug.LogError("Could not find model " + label);
            }
        }
        return null;
    }

    public ItemModel get_model(int id) {
        // A negative id means no model and returns null without logging.
        if (id > -1) {
            ItemModel m;
            if (ids_models.TryGetValue(id, out m)) {
                return m;
            } else {
                Debug.LogError("Could not find model id " + id);
            }
        }
        return null;
    }

    /// <summary>
    /// Disabled models stay in the returned array, so tables include them, but they are neither
    /// initialised nor indexed. init receives the load position, which counts disabled entries too,
    /// and duplicate names or identifiers among enabled models throw from Add.
    /// </summary>
    T[] load_models<T>(string path) where T : ItemModel {
        var models = Resources.LoadAll<T>(path);
        for (int i = 0; i < models.Length; ++i) {
            if (models[i].is_enabled) {
                models[i].init(i);
                all_models.Add(models[i].name, models[i]);
                ids_models.Add(models[i].identifier, models[i]);
            }
        }
        return models;
    }

    public ParameterModifier instantiate_mod(ParameterModifier.ModData data, int level) {
        // The dictionary indexer throws if data.modifier_id was not among the loaded modifiers.
        var result = GameObject.Instantiate(mods[data.modifier_id]);
        result.tune(data, level);
        return result;
    }

    /// <summary>
    /// Read-only wrapper over a loaded array, indexed by load position.
    /// </summary>
    public class ModelTable<T> {
        T[] table;

        public ModelTable(T[] values) {
            table = values;
        }

        public T this[int index] {
            get { return table[index]; }
        }

        public int count {
            get { return table.Length; }
        }
    }
}
