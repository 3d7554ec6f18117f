/*
 * One planting spot; Field.assemble fills its scale, sorting order and index, and the busy flag
 * tracks whether a flower holds it.
 */
using UnityEngine;

public class FlowerPoint : MonoBehaviour {
    public float perspective_scale;
    public int sorting_order;
    public int index;
    public bool is_buisy = false;
}
