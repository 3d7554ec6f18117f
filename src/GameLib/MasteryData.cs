/*
 * A serializable class with no members.
 */
using System;
using UnityEngine;

[Serializable]
public class MasteryData {
}
