/*
 * Indexed access to an inspector-assigned list of MonsterInfo entries, returning each entry's
 * Monster.
 */
using UnityEngine;

public class MonsterLib : MonoBehaviour
{
    [SerializeField] MonsterInfo[] monsters;

    public int count => monsters.Length;

    public Unit this[int index] => monsters[index].mon;

    public void init()
    {
    }
}
