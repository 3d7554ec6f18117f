/*
 * Shows the base damage from GM.get_base_damage and replays a particle effect whenever a mastery
 * levels up.
 */
using UnityEngine;

public class DamagePanel : ParameterTextOutput {
    [SerializeField] private ParticleSystem particle_effect;

    void Start() {
        set_callbacks(get_parameter, Numbers.write_number);

        GM.data.masteries.on_level_up.add(on_mastery_leveled);
    }

    protected override void OnDestroy() {
        base.OnDestroy();

        if(GM.data != null)
            GM.data.masteries.on_level_up.remove(on_mastery_leveled);
    }

    void on_mastery_leveled(int index) {
        // Calling Stop before Play restarts the effect even if it is still running.
        particle_effect.Stop();
        particle_effect.Play();
    }

    double get_parameter() {
        return GM.get_base_damage();
    }
}
