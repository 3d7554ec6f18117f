/*
 * Loads every asset of type T under a Resources path. Assets that pass an optional filter are kept
 * in load order and in a name-keyed map, and the rest are unloaded. Lookups by name, by predicate
 * and at random read those collections until unload clears them.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

public class ModelLoader<T> where T : UnityEngine.Object
{
        public List<string> names { get; private set; }
        public int count { get { return models.Count; } }
        /// <summary>
        /// count and loaded read models directly, and models stays null until load_all has found at
        /// least one asset.
        /// </summary>
        public bool loaded { get { return models != null && models.Count > 0; } }
        Dictionary<string, T> map;
        List<T> models;

        public void load_all(string path, Func<T,bool> filter = null)
        {
                map = new Dictionary<string, T>();
                var loaded_models = Resources.LoadAll<T>(path);
                if (loaded_models != null && loaded_models.Length > 0) {
                        models = new List<T>(loaded_models.Length);
                        names = new List<string>(loaded_models.Length);
                        for (var i = 0; i < loaded_models.Length; ++i) {
                                if (filter == null || filter(loaded_models[i])) {
                                        // Dictionary.Add throws on a repeated key, so two kept
                                        // assets with the same name stop the load.
                                        map.Add(loaded_models[i].name, loaded_models[i]);
                                        models.Add(loaded_models[i]);
                                        names.Add(loaded_models[i].name);
                                }
                                else {
                                        // Rejected assets are released straight away.
                                        Resources.UnloadAsset(loaded_models[i]);
                                }
                        }
                        Debug.Log(string.Format("{0} models loaded {1}", path, this.count.ToString()));
                } else {
                        Debug.LogError(string.Format("No models loaded at path {0} ", path));
                }
        }

        public T get_model (string model_name)
        {
                // Both failure paths log and fall through to return null, so a call made before
                // loading logs twice.
                if (!loaded) {
                        Debug.LogError ("models aren't loaded");
                } else if (map.ContainsKey(model_name)) {
                        return map[model_name];
                }
                Debug.LogError (string.Format ("Loader does not have model {0}", model_name));
                return null;
        }

        public List<T> get_filtered(Func<T, bool> filter)
        {
                var filtered = new List<T> ();
                foreach (var model in map.Values) {
                        if (filter(model)) {
                                filtered.Add(model);
                        }
                }
                return filtered;
        }

        public T get_random_model()
        {
                if (!loaded) {
                        Debug.LogError ("models aren't loaded");
                        return null;
                }
                // Unity's integer Random.Range excludes the upper bound, so with 3 models the
                // index is 0, 1 or 2.
                return models[UnityEngine.Random.Range(0, models.Count)];
        }

        public void unload ()
        {
                models.Clear();
                map.Clear();
                names.Clear();
                // Once the references are cleared the assets are unused and can be freed here;
                // loaded then reads false.
                Resources.UnloadUnusedAssets();
        }
}
