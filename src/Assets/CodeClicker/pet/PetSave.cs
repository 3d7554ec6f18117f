/*
 * Saved pet state: unlock and bond records for every pet, the selected pet id, and one xp and
 * level pool for the summoned pet. summon kicks the current pet, which zeroes xp and level, then
 * spawns the chosen prefab from GM.pets and notifies listeners. add_xp scales gains by the
 * selected pet's bond, rolls over levels and raises on_xp_changed, which summoned PetCore
 * instances listen to. Both resets kick the pet, and the hard reset also recreates every pet
 * record.
 */
using UnityEngine;

[System.Serializable]
public class PetSave : IReset {
    public readonly EventDispatcher<PetCore> on_pet_changed = new EventDispatcher<PetCore>();
    public readonly EventDispatcher on_xp_changed = new EventDispatcher();

    public PetCore core { get; private set; }
    [SerializeField] Pet[] pets;
    [SerializeField] int selected_id;
    [SerializeField] double xp;
    [SerializeField] int lvl;

    public PetSave() {
        // Sized from the pet catalog, so GM.pets must be initialised before a save is created.
        pets = new Pet[GM.pets.count];
        selected_id = -1;
        reset_pets();
    }

    public bool has_pet {
        get {
            return core != null;
        }
    }

    double get_reuired() {
        // Leaving level n costs 15 + 20n xp: 15 for level 0 to 1 and 35 for level 1 to 2.
        return 15 + lvl * 20;
    }

    public void add_xp(double exp) {
        var req = get_reuired();
        // Bond multiplies each gain, e.g. bond 2 with bond_xp 1 gives triple XP; a pet must be
        // selected, since selected_id -1 is not a valid index.
        xp += exp * (1 + pets[selected_id].bond * Pet.bond_xp);
        // Several levels can be gained at once: from level 0 with 0 xp, a gain of 60 leaves 45 at
        // level 1, then 10 at level 2.
        while (xp >= req) {
            xp -= req;
            ++lvl;
            req = get_reuired();
        }
        on_xp_changed.dispatch();
    }

    public double get_xp() {
        return xp;
    }

    public float get_xp_ratio() {
        return (float)(xp/get_reuired());
    }

    public int get_level() {
        return lvl;
    }

    void reset_pets() {
        for (int i = 0; i < pets.Length; ++i) {
            pets[i] = new Pet(i);
        }
    }

    public void unlock(int pet_id) {
        if (!is_unlocked(pet_id)) {
            pets[pet_id] = new Pet(pet_id);
        }
    }

    public bool is_unlocked(int pet_id) {
        // A record counts as locked only when its stored id equals Pet.locked.
        return pets[pet_id].get_id() != Pet.locked;
    }

    public bool is_summonewd (int pet_id) {
        return core != null && core.id == pet_id;
    }

    public Pet get_pet(int id) {
        return pets[id];
    }

    public void summon(int id) {
        if (is_unlocked(id)) {
            // Kicking first clears xp and level, so switching pets, or resummoning the same one,
            // restarts from level 0.
            kick_selected();
            selected_id = id;
            core = GM.pets.get_pet(id).summon();
            on_pet_changed.dispatch(core);
        }
    }

    public void resummon_selected() {
        if (selected_id > -1) {
            // The id is passed by value, so the kick inside summon clearing selected_id does not
            // change which pet is summoned.
            summon(selected_id);
        }
    }

    public void kick_selected() {
        if (core != null) {
            // selected_id is cleared only when a pet is present; summon sets it again right after
            // kicking.
            selected_id = -1;
            xp = 0;
            lvl = 0;
            core.kick();
            core = null;
        }
    }

    public void restore() {
    }

    public void soft_reset() {
        kick_selected();
        xp = 0;
        lvl = 0;
    }

    public void hard_reset() {
        kick_selected();
        xp = 0;
        lvl = 0;
        reset_pets();
    }
}
