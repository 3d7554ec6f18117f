/*
 * Moves an object along a parabola from a start point to an end point in a fixed time under the
 * serialized gravity. start_move computes the launch velocity once, and update_frame samples the
 * trajectory by elapsed time each frame. Movement stops when the time is used up or the position
 * drops below ground_min; subclasses override stop to react to landing.
 */
using UnityEngine;

public class ProjectileController : CustomBehaviour {
    [SerializeField] private Vector3 gravity;

    private Vector3 velocity;

    private Vector3 start_velocity;
    protected Vector3 position;

    protected Vector3 start_point;
    protected Vector3 end_point;
    private float move_time;

    private float elapsed_time;
    public bool is_moving { get; private set; }

    public void start_move( Vector3 start, Vector3 end, float move_time ) {
        this.move_time = move_time;

        start_point = start;
        end_point = end;

        position = start_point;
        start_velocity = Matan.calculate_v0( end, gravity, start, move_time );
        is_moving = true;
        elapsed_time = 0;

        transform.position = position;
    }

    #region virtual functions
    public override void update_frame() {
        if ( !is_moving )
            return;

        elapsed_time = Mathf.Clamp( elapsed_time + timeline.delta_time, 0, move_time );
        position = Matan.calculate_trajectory( start_point, start_velocity, gravity, elapsed_time );

        if ( elapsed_time >= move_time || position.y < GM.scene.ground_min ) {
            stop();
        }

        transform.position = position;
    }

    public virtual void stop() {
        is_moving = false;
    }
    #endregion
}
