/*
 * An empty MonoBehaviour whose Start and Update do nothing.
 */
using UnityEngine;

public class DamageFlatModifier : MonoBehaviour {
    void Start() { }

    void Update() { }
}
