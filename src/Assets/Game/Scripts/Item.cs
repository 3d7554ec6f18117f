/*
 * Generic base for owned items that point at a ScriptableObject model of type T. The model is kept
 * when it is passed to the constructor. Otherwise it is found again on first access from the
 * serialized model_name, which holds either a numeric identifier or an asset name.
 */
using UnityEngine;

[System.Serializable]
public abstract class Item<T> : IItem where T : ItemModel
{
        protected T _model;
        [SerializeField] protected string model_name = GameModels.placeholder_label;

        public Item() { }

        public Item(T model)
        {
                _model = model;
                model_name = model.identifier.ToString();
        }

        public T model {
                get {
                        var t = _model;
                        // Casting to object skips Unity's overloaded null check, so only a truly
                        // unset reference triggers a reload; a destroyed but still referenced
                        // model is returned as is.
                        return (object)t != null ? t : load_model();
                }
        }

        public System.Type model_type {
                get { return typeof(T); }
        }

        public virtual bool is_valid {
                get {
                        var t = model != null;
                        if (!t) Debug.LogError(model_name + " item is not valid");
                        return t;
                }
        }

        public string get_model_name()
        {

                return model_name;
        }

        protected T load_model()
        {
                int intval;
                // Numeric names use the id lookup and are normalized, so "007" becomes "7"; other
                // names use the asset name. The as cast yields null for a model of another type.
                if (int.TryParse(model_name, out intval)) {
                        model_name = intval.ToString();
                        _model = GM.models.get_model(intval) as T;
                }
                else {
                        _model = GM.models.get_model(model_name) as T;
                }
                return _model;
        }

        public Sprite get_icon()
        {
                return model.get_icon();
        }

        public ItemModel item_model()
        {
                return model;
        }

        public virtual void show_tip(GenericTooltip tip, Bounds bounds,
                                     Vector2 tip_pivot, Vector2 tip_origin) { }
}
