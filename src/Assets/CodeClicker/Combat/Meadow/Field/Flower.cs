/*
 * Visual flower placed on a FlowerPoint. plant positions it on the point, copies the point's index
 * and sorting order, and draws its starting view. update_view scales it between min and max scale
 * times the point's perspective scale and picks a sprite by growth fraction. on_grow hands the
 * point back to the field and destroys the flower.
 */
using UnityEngine;

public class Flower : MonoBehaviour {
    [SerializeField] SpriteRenderer sprite_renderer;
    [SerializeField] Sprite[] sprites;
    [SerializeField] Vector3 min_scale = Vector3.zero;
    [SerializeField] Vector3 max_scale = Vector3.zero;
    [SerializeField] int coin_count;
    [SerializeField] FlowerController flower;
    Field field;
    FlowerPoint point;

    public void plant(FlowerPoint point, Field field) {
        this.point = point;
        this.field = field;
        transform.position = point.transform.position;
        point.is_buisy = true;

        flower.point_index = point.index;
        sprite_renderer.sortingOrder = point.sorting_order;

        update_view(0);
    }

    void Update () {
        if (flower.growth < 1) {

        }
    }

    protected virtual void on_grow() {
        // Returning the point before destruction makes it available to the next plant_flower call.
        field.return_point(point);
        GameObject.Destroy(gameObject);
    }

    void update_view(float t) {
        transform.localScale = Vector3.Lerp(min_scale, max_scale, t) * point.perspective_scale;
        if (sprites.Length > 0) {
            // The sprite is chosen by rounding t across the array: with 4 sprites, t = 0.5 gives
            // round(1.5) = 2.
            var index = Mathf.RoundToInt((sprites.Length - 1) * t);
            sprite_renderer.sprite = sprites[index];
        }
    }
}

[System.Serializable]
public class FlowerController {
    public float growth;
    public int point_index;
}
