/*
 * Pool whose created items, including prebaked ones, are marked DontDestroyOnLoad so they survive
 * scene loads; everything else is Pool's behaviour.
 */
using System;
using UnityEngine;
using Object = UnityEngine.Object;

public class PersistantPool<T> : Pool<T> where T : Component {
    public PersistantPool(T prefab, int prebake_count, Action<T> on_create) : base(prefab, prebake_count, on_create) {
    }

    protected override T create() {
        var item = base.create();
        Object.DontDestroyOnLoad(item.gameObject);
        return item;
    }
}
