/*
 * Sets up the gameplay scene and drives aiming and ability input each frame. Awake aligns marker
 * objects and caches world-space bounds and points from them. It then registers the scene with GM
 * before initialising the particle pool, spawner, area effects, GUI and wolf, since the spawner
 * reads GM.scene.levels and the floor values. Each Update turns keys 1 to 8 into ability uses and
 * moves the shared aim point while the mouse is held. After two idle seconds it auto-aims at the
 * spawner's closest monster, and it fires auto-mode abilities at that monster.
 */
using UnityEngine;

public class GameplayScene : MonoBehaviour {

    public Wolf wolf;

    [SerializeField] AbstractAligner wolf_place;
    [Space]
    [Header("items")]
    [SerializeField] AbstractAligner items_min;
    [SerializeField] AbstractAligner items_max;
    [Header("enemy field")]
    [SerializeField] AbstractAligner enemy_field_min;
    [SerializeField] AbstractAligner enemy_field_max;
    [Space]
    [SerializeField] LevelMap level_map;
    [SerializeField] GameGUI scene_gui;
    [SerializeField] AOE areal_effects;
    [SerializeField] MonsterSpawner monster_spawn;
    [SerializeField] Transform projectile_point;
    [SerializeField] UIBounds tower_box;
    [SerializeField] UIBounds hero_box;
    [SerializeField] Vector2 floor;
    [SerializeField] float placeables_floor;
    [SerializeField] CameraBounds camera_bounds;
    [SerializeField] Transform[] build_transform;
    [Space]
    [SerializeField] SpriteRenderer aim_icon;
    [SerializeField] Color aim_color;
    [SerializeField] Color autoaim_color;

    public GameGUI gui => scene_gui;
    public MonsterSpawner spawner => monster_spawn;
    public Bounds bounds { get; private set; }
    public Bounds hero_bounds { get; private set; }
    public Bounds enemy_field { get; private set; }
    public float ground_min => floor.x;
    public float ground_max => floor.y;
    public LevelMap levels => level_map;
    public AOE aoe => areal_effects;
    public Vector3 projectile_origin { get; private set; }
    public Vector3 aim { get; private set; }
    public Bounds item_bounds { get; private set; }

    bool is_aim_colored = false;
    Placeable placeable_item;
    private Bounds tower_bounds;
    private Vector3 aim_position;
    public Transform portal_place;
    public Transform blob_place;
    public Transform pet_place;
    
    private Vector3[] build_points;
    private const float auto_aim_time = 2f;

    /// <summary>
    /// Does nothing until Startup.init_complete is set, so every cached bound and point keeps its
    /// default value.
    /// </summary>
    void Awake() {
        if (!Startup.init_complete) {
            return;
        }
        wolf_place.align();

        is_aim_colored = false;
        aim_icon.color = aim_color;
        projectile_origin = projectile_point.position;
        // Each aligner is aligned before its transform position is read; otherwise the item and
        // enemy-field bounds would be built from unaligned positions.
        items_min.align();
        items_max.align();
        item_bounds = Matan.bulid_bounds(items_min.transform.position, items_max.transform.position);
        enemy_field_min.align();
        enemy_field_max.align();
        enemy_field = Matan.bulid_bounds(enemy_field_min.transform.position, enemy_field_max.transform.position);
        tower_bounds = tower_box.bounds;
        hero_bounds = hero_box.bounds;
        bounds = camera_bounds.bounds;
        aim = aim_icon.transform.position;
        build_points = new Vector3[build_transform.Length];
        for (int i = 0; i < build_points.Length; i++) {
            build_points[i] = build_transform[i].position;
        }
        GM.particles.init();
        GM.setup_scene(this, level_map);
        monster_spawn.init();
        areal_effects.init();
        gui.init();
        wolf.init();
    }

    void Start() {
        gui.show_comics();
    }

    public Vector3 get_monster_target() {
        return new Vector3(tower_bounds.max.x, tower_bounds.min.y);
    }

    /// <summary>
    /// Picks a uniform random point inside the hero box cached in Awake, with z left at 0.
    /// </summary>
    public Vector3 get_shoot_point() {
        return new Vector3(Random.Range(hero_bounds.min.x, hero_bounds.max.x),
            Random.Range(hero_bounds.min.y, hero_bounds.max.y));
    }

    /// <summary>
    /// Returns a random height in the floor band rounded to one decimal: 1.234 becomes 12.34,
    /// rounds to 12, and 1.2 is returned.
    /// </summary>
    public float random_floor_level() {
        return Mathf.Round(Random.Range(floor.x, floor.y) * 10f) / 10f;
    }

    /// <summary>
    /// Lower heights get larger sorting orders, so they draw in front. With floor.y = -1 and height
    /// -2.5 the order is 150.
    /// </summary>
    public int get_sorting_order(float height) {
        return Mathf.RoundToInt((floor.y - height) * 100);
    }

    void Update() {
        if (GameInput.enabled) {
            // KeyCode.Alpha1 to Alpha8 are consecutive enum values, so key 1 maps to ability index
            // 0 and key 8 to index 7.
            for (KeyCode key = KeyCode.Alpha1; key <= KeyCode.Alpha8; key++) {
                if (Input.GetKeyDown(key)) {
                    GM.data.abilities.use(key - KeyCode.Alpha1);
                }
            }
            if (Input.GetMouseButtonDown(0)) {
                var raypos = new Vector3(0f, 0f, 1f);
                Ray r = new Ray(MainCamera.self.ScreenToWorldPoint(Input.mousePosition), raypos);
                // Casts a ray along +z from the cursor against the UI mask. A press that starts
                // over UI never begins manual aiming.
                RaycastHit2D isui = Physics2D.GetRayIntersection(r, 1000f, GameParams.instance.ui_mask);
                mouse_down = isui.collider != null ? false : true;
            }
            if (Input.GetMouseButtonUp(0)) {
                mouse_down = false;
            }
        } else {
            // With input disabled, a held press is dropped so the aim stops following the cursor.
            mouse_down = false;
        }
        if (mouse_down) {
            var raypos = new Vector3(0f, 0f, 1f);
            Ray r = new Ray(MainCamera.self.ScreenToWorldPoint(Input.mousePosition), raypos);
            // The UI check is repeated every frame, so dragging over UI freezes the aim without
            // ending the press.
            RaycastHit2D isui = Physics2D.GetRayIntersection(r, 1000f, GameParams.instance.ui_mask);

            if(isui.collider == null) {
                Vector3 from_touch = MainCamera.self.ScreenToWorldPoint(Input.mousePosition);
                from_touch.z = 0f;
                aim = from_touch;
                aim_icon.transform.position = aim;
                // Recording the time here suspends auto-aim for auto_aim_time seconds after the
                // last manual move.
                aim_move = Time.time;
            }
        }

        bool no_manual_aim = Time.time > aim_move + auto_aim_time;
        if (GM.autoaim_enabled && no_manual_aim) {
            toggle_autoaim_color(true);
            Unit monster = spawner.closest_monster;

            if (monster != null && !monster.is_dead && monster.in_scene_bounds) {
                // aim takes the 0.5 aim point while the icon is smoothed toward the 0 aim point,
                // so the icon need not sit exactly on aim.
                aim = monster.get_aim_point(0.5f);

                Vector3 from = aim_icon.transform.position;
                Vector3 to = monster.get_aim_point(0f);
                // Mathf.Lerp clamps, so the smoothing time grows with distance up to
                // aim_smooth_time. At 0.25 units away it is 0.105 s, and at 0.5 or more it is 0.2
                // s.
                float t = Mathf.Lerp(0.01f, aim_smooth_time, (from - to).magnitude / 0.5f);
                aim_icon.transform.position = Vector3.SmoothDamp(from, to, ref aim_smooth, t);
            }

        } else {
            toggle_autoaim_color(false);
        }

        if (GM.autocast_enabled) {
            Unit monster = spawner.closest_monster;
            if (monster != null && !monster.is_dead && monster.in_scene_bounds) {
                // aim is switched to the monster only while auto-mode abilities fire and is then
                // restored, so auto-cast leaves the manual or auto-aim point unchanged.
                Vector3 old = aim;
                aim = monster.get_aim_point(0.5f);
                for (int i = 0; i < GM.data.abilities.current_count; i++) {
                    Ability ability = GM.data.abilities.get_active(i);
                    if (ability != null && ability.is_valid && ability.automode()) {
                        GM.data.abilities.use(i);
                    }
                }
                aim = old;
            }
        }
    }

    /// <summary>
    /// aim_smooth is SmoothDamp's velocity state, aim_move is the time of the last manual aim, and
    /// mouse_down records whether the current press started off UI.
    /// </summary>
    float aim_smooth_time = 0.2f;
    Vector3 aim_smooth;
    float aim_move = 0f;
    bool mouse_down;

    public Vector3[] get_build_points() {
        return build_points;
    }

    /// <summary>
    /// Writes the icon color only when the state flips, as tracked by is_aim_colored.
    /// </summary>
    void toggle_autoaim_color(bool toggle) {
        if (toggle && !is_aim_colored) {
            aim_icon.color = autoaim_color;
            is_aim_colored = true;
        }
        if (!toggle && is_aim_colored) {
            aim_icon.color = aim_color;
            is_aim_colored = false;
        }
    }

    /// <summary>
    /// Editor aid that draws the floor band in magenta, the placeables line in cyan, and the
    /// projectile origin and enemy field box in yellow.
    /// </summary>
    private void OnDrawGizmos() {
        Gizmos.color = Color.magenta;
        Gizmos.DrawLine(new Vector3(-10, floor.x), new Vector3(10, floor.x));
        Gizmos.DrawLine(new Vector3(-10, floor.y), new Vector3(10, floor.y));
            
        Gizmos.color = Color.cyan;
        Gizmos.DrawLine(new Vector3(-10, placeables_floor, 0), new Vector3(10, placeables_floor, 0));

        Gizmos.color = Color.yellow;
        Gizmos.DrawSphere(projectile_origin, 0.06f);

        Gizmos.color = Color.yellow;
        Gizmos.DrawWireCube(enemy_field.center, enemy_field.size);
    }

}
