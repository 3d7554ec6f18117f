/*
 * Manages planting spots for flowers. The editor-only assemble step collects the child
 * FlowerPoints and precomputes each point's index, sorting order and perspective scale from its
 * height. init builds a random pool of free points, which must exist before planting. plant_flower
 * takes a point from that pool, marks it busy and spawns a flower on it, and return_point puts the
 * point back.
 */
using UnityEngine;

public class Field : MonoBehaviour {
    [SerializeField] Flower flower_prefab;
    [SerializeField] FlowerPoint[] points = null;
    [SerializeField] Vector2 scale_range;
    [SerializeField] int min_sorting_order = 0;
    [SerializeField] float sorting_dencity = 0.05f;
    /// <summary>
    /// Random pool of the points that currently hold no flower.
    /// </summary>
    RandomList<FlowerPoint> free_points;

    public void init() {
        free_points = new RandomList<FlowerPoint>(points);
    }

    public void return_point(FlowerPoint point) {
        point.is_buisy = false;
        free_points.add(point);
    }

    public FlowerPoint get_point() {
        return free_points.get_item();
    }

    /// <summary>
    /// Indexes the full array, so it can return points that are busy.
    /// </summary>
    public FlowerPoint get_point(int index) {
        return points[index];
    }

    public bool plant_flower() {
        // Returns false once every point is taken, so callers can stop planting.
        if (free_points.count > 0) {
            var flower = GameObject.Instantiate(flower_prefab);
            var point = get_point();
            point.is_buisy = true;
            flower.plant(point, this);
            return true;
        }
        return false;
    }

    [ContextMenu("assemble")]
    void assemble() {
        points = GetComponentsInChildren<FlowerPoint>(true);

        var min_h = float.MaxValue;
        var max_h = float.MinValue;
        for(int i =0; i < points.Length; ++i) {
            var position = points[i].transform.position;
            min_h = Mathf.Min(min_h, position.y);
            max_h = Mathf.Max(max_h, position.y);
        }
        var delta_h = max_h - min_h;


        for(int i =0; i < points.Length; ++i) {
            var position = points[i].transform.position;
            points[i].index = i;
            // Higher points get a higher sorting order, one step per sorting_dencity of height: a
            // point 0.12 above the lowest with density 0.05 gets min_sorting_order + 2.
            points[i].sorting_order = min_sorting_order + Mathf.RoundToInt((position.y - min_h)/sorting_dencity);
            // Scale runs linearly from scale_range.x at the lowest point to scale_range.y at the
            // highest one.
            points[i].perspective_scale = Mathf.Lerp(scale_range.x, scale_range.y, (position.y - min_h)/delta_h);
        }
    }
}
