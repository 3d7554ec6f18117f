using UnityEngine;

public interface IDrop
{
    DropableItem get_dropable_item(int level);
    T get_typed<T>(int level) where T : Object;
}
