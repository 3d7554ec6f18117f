/*
 * A Monster whose attack also shows a magic effect at the shoot point. The effect is detached in
 * Start so it stays in world space. kill re-parents and hides it, so it is destroyed along with
 * the warlock.
 */
using UnityEngine;

public class Warlock : Monster
{
    [SerializeField] WarlockMagick magick;
    private void Start()
    {
        magick.transform.SetParent(null);
    }
    protected override void perform_attack()
    {
        if (!is_dead)
        {
            base.perform_attack();
            magick.show(GM.scene.get_shoot_point());
        }
    }

    protected override void kill()
    {

        magick.transform.SetParent(transform);
        magick.gameObject.SetActive(false);
        base.kill();
    }
}
