/*
 * Base behaviour for a pet prefab. On Awake a copy subscribes to pet XP changes and calls on_xp
 * once, so a subclass bonus applies at once; on destroy it unsubscribes. Start plays the appear
 * effect at position. The class also supplies localized texts, an icon and a per-level bonus that
 * subclasses override. summon clones the prefab and activates the clone, and kick destroys it.
 */
using UnityEngine;

public class PetCore : CustomBehaviour {
    public int id;
    [SerializeField] LocalizedString name_tag = null;
    [SerializeField] LocalizedString description_tag = null;
    [SerializeField] LocalizedString bonus_tag = null;
    [SerializeField] protected Animator anim;
    [SerializeField] Sprite icon;
    /// <summary>
    /// XP that subclasses add to the shared pet pool per qualifying action.
    /// </summary>
    [SerializeField] protected double xp_per_action;

    /// <summary>
    /// Subclasses keep their world position here; Start reads it for the appear effect after their
    /// Awake has set it.
    /// </summary>
    protected Vector3 position;
    protected readonly Invoker invoker = new Invoker();
    int last_hash;
            
    protected override void Awake() {
        base.Awake();
        GM.data.pets.on_xp_changed.add(on_xp);
        on_xp();
    }

    protected override void OnDestroy() {
        base.OnDestroy();
        GM.data.pets.on_xp_changed.remove(on_xp);
    }

    protected virtual void on_xp() {

    }

    void Start() {
        GM.particles.play_pet_apear(position);
    }

    public string get_name() {
        return name_tag.value;
    }

    public virtual string get_descrition() {
        return description_tag.value;
    }

    public virtual string get_bonus_tag() {
        return bonus_tag.value;
    }

    public virtual double get_bonus_value(int level) {
        return 0;
    }

    public Sprite get_icon() {
        return icon;
    }

    public override void update_frame() {
            
    }

    protected void play_animation(int anim_hash, bool repeat = false) {
        // Calling again with the same hash and no repeat does nothing, so per-frame calls do not
        // restart a looping state.
        if (last_hash != anim_hash || repeat) {
            last_hash = anim_hash;
            anim.Play(anim_hash, 0, 0);
        }
    }

    public virtual PetCore summon() {
        // Instantiates a copy of this object; the copy's own Awake registers its listeners.
        var core = GameObject.Instantiate(this);
        core.gameObject.SetActive(true);
        return core;
    }

    public virtual void kick() {
        GameObject.Destroy(gameObject);
    }
}
