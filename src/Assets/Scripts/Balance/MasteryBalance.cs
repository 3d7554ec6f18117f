/*
 * Scene singleton that exposes two tuning values statically and builds mastery preview rows from a
 * context menu. Awake stores the instance, so bonus and bonus_index work only after an instance
 * has woken. create destroys every child except the prefab template, then instantiates 20 previews
 * spaced mastery_distance apart along local x.
 */
using UnityEngine;

public class MasteryBalance : MonoBehaviour
{
    static MasteryBalance instance;
    [SerializeField] MasteryPreview preview_prefab;
    [SerializeField] float mastery_distance;
    [SerializeField] MasteryPreview[] masteries;

    [SerializeField] double dmg_per_mastery;
    [SerializeField] int bonus_level;

    public static double bonus { get { return instance.dmg_per_mastery; } }
    public static double bonus_index { get { return instance.bonus_level; } }
    private void Awake() {
        instance = this;
    }

    [ContextMenu("create")]
    public void create() {
        // Iterating backwards keeps child indices valid while children are destroyed.
        for (int i = transform.childCount - 1; i > -1; i--) {
            var child = transform.GetChild(i);
            if (child.gameObject != preview_prefab.gameObject) {
                DestroyImmediate(child.gameObject);
            }
        }

        var count = 20;
        masteries = new MasteryPreview[count];
        for (int i = 0; i < count; i++) {
            masteries[i] = Instantiate(preview_prefab, transform);
            masteries[i].transform.localPosition = new Vector3(mastery_distance * i, 0, 0);
            masteries[i].gameObject.SetActive(true);
        }
    }
}
