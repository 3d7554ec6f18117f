/*
 * Stores a weapon's type and visual on the wolf, and forwards launch and clear calls to its
 * projectile.
 */
using UnityEngine;

public class WeaponModel : MonoBehaviour
{

    public enum Type
    {
        dagger, razor, hammer
    }

    [SerializeField]
    private RBProjectile projectile;
    [SerializeField]
    private GameObject on_wolf_weapon;
    [SerializeField]
    private Type type;

    public Type weapon_type
    {
        get
        {
            return type;
        }
    }

    public GameObject get_on_wolf_weapon()
    {
        return on_wolf_weapon;
    }

    //Launch
    public void launch(Vector3 start, Vector3 end, Damage dmg, float base_speed, BasicAttackInfo attack_info)
    {
        projectile.launch(start, end, dmg, base_speed, attack_info);
    }

    public void clear()
    {
        projectile.clear();
    }
}
