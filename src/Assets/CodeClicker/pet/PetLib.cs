/*
 * Catalog of pet prefabs indexed by id. init copies the serialized list into an array where slot i
 * holds the pet whose id is i. Every id must lie in 0..count-1, or indexing throws; a duplicate id
 * logs an error and keeps the first pet.
 */
using UnityEngine;

public class PetLib : MonoBehaviour {
    [SerializeField] PetCore[] pets;
    [System.NonSerialized]
    PetCore[] sorted;

    /// <summary>
    /// Length of the id-indexed array, available only after init has run.
    /// </summary>
    public int count {
        get {
            return sorted.Length;
        }
    }

    public void init() {
        sorted = new PetCore[pets.Length];
        for (int i = 0; i < sorted.Length; ++i) {
            var pet = pets[i];
            if (sorted[pet.id] == null) {
                sorted[pet.id] = pet;
            } else {
                Debug.LogError("pet id overlap " + pet.name);
            }
        }
    }

    public PetCore get_pet(int id) {
        return sorted[id];
    }
}
