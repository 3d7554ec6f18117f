/*
 * Shows short text, optionally with an icon, that rises distance units over duration seconds along
 * an eased curve and then disappears. The scene instance acts as a template: play_at builds a pool
 * of copies on first use and sets one up with the template's color, icon and sorting order.
 * Finished copies go back to that pool, while a text with no pool destroys itself.
 */
using TMPro;
using UnityEngine;
using UnityEngine.Rendering;



public class FloatingText : CustomBehaviour {
    [SerializeField] private TMP_Text textField = null;
    [SerializeField] private AnimationCurve curve = null;
    [SerializeField] private float distance = 0;
    [SerializeField] private float duration = 0;
    [SerializeField] private SpriteRenderer icon = null;
    [SerializeField] private SortingGroup sorting = null;
    [SerializeField] private int start_pool_size = 5;

    private TextRepeatOptions repeat;
    private PersistantPool<FloatingText> pool = null;
    private float elapsed_time = 0;
    private Vector3 position = default(Vector3);
    private Vector3 target = default(Vector3);

    public bool is_pooled { get; private set; }

    public void create_pool () {
        pool = new PersistantPool<FloatingText>(this, start_pool_size, delegate (FloatingText p) {
            // Each copy shares the template's pool and name, so on_end can return it to the right
            // pool.
            p.pool = pool;
            p.name = name;
            p.gameObject.SetActive(false);
        });
    }

    public FloatingText play_at (Vector3 point, string str) {
        if (pool == null) create_pool();
        var ft = pool.pop();
        ft.is_pooled = false;
        ft.transform.position = point;
        ft.textField.text = str;
        ft.textField.color = textField.color;
        if (icon != null) ft.icon.sprite = icon.sprite;
        // The template's order is applied every time, since a reused copy may have been changed
        // through set_order.
        ft.set_order(sorting.sortingOrder);
        ft.play();
        return ft;
    }

    public FloatingText play_at (Vector3 point, string str, Color color) {
        var ft = play_at(point, str);
        // This override comes after play_at has already copied the template's color.
        ft.textField.color = color;
        return ft;
    }

    public FloatingText play_at (Vector3 point, ItemModel model, string str) {
        var ft = play_at(point, str);
        ft.icon.sprite = model.get_icon();
        return ft;
    }

    /// <summary>
    /// Restarts the text in place without touching the pool, color or icon.
    /// </summary>
    public void reset (Vector3 point, string str) {
        transform.position = point;
        textField.text = str;
        play();
    }

    private void play () {
        gameObject.SetActive(true);
        position = transform.position;
        target = position;
        target.y += distance;
        elapsed_time = 0;
    }

    public override void update_frame () {
        elapsed_time += timeline.delta_time;
        // With duration 1 and 0.5 seconds elapsed, the curve is sampled at 0.5. On the final frame
        // the ratio passes 1 just before on_end runs.
        transform.position = Vector3.Lerp(position, target, curve.Evaluate(elapsed_time / duration));
        if (elapsed_time > duration) on_end();
    }

    private void on_end () {
        if (pool != null) {
            gameObject.SetActive(false);
            is_pooled = true;
            pool.push(this);
        } else {
            Destroy(gameObject);
        }
    }

    public void set_order (int order) {
        sorting.sortingOrder = order;
    }
}
