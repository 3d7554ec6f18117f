/*
 * Abstract ScriptableObject base for item definitions, holding the shared icon, border, localized
 * name and a lazily built description. init stores the table index as tid and builds the
 * description at once. Otherwise get_description builds it on first call and caches it through
 * description_built. Subclasses fill description in build_description and may reuse the protected
 * string_builder.
 */
using System.Text;
using UnityEngine;

public abstract class ItemModel : ScriptableObject
{
        [SerializeField] public int identifier = 0;

        [SerializeField] bool disabled_item = false;
        [SerializeField] protected Sprite icon;
        [SerializeField] protected Sprite border;
        [SerializeField] float border_padding = 0f;
        [SerializeField] protected LocalizedString headoss;

        protected string description;
        [System.NonSerialized] protected bool description_built = false;

        protected abstract void build_description();

        /// <summary>
        /// There is one builder per model instance, reused by subclasses, so any user must reset
        /// Length first because it keeps earlier text.
        /// </summary>
        protected readonly StringBuilder string_builder = new StringBuilder();

        protected ItemModel() {}

        /*****************
         * public fields *
         *****************/
        public int tid                { get; private set; }
        public bool is_enabled        { get { return !disabled_item; } }

        /**************
         * interface *
         *************/
        public virtual void init (int table_index)
        {
                tid = table_index;
                build_description();
        }

        public Sprite get_icon()
        {
                return icon;
        }

        public Sprite get_border()
        {
                return border;
        }

        public float get_border_padding()
        {
                return border_padding;
        }

        public virtual string get_description()
        {
                // Not every build_description sets the flag itself, so it is set here to stop a
                // rebuild on every call.
                if (!description_built) {
                        build_description();
                        description_built = true;
                }
                return description;
        }

        public virtual string get_local_name()
        {
                return headoss.value;
        }

        public virtual void show_tip(GenericTooltip tip, Bounds bounds,
                                     Vector2 tip_pivot, Vector2 tip_origin)
        {
        }
}
