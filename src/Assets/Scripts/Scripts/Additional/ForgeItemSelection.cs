/*
 * Declares a component with no members of its own, so attaching it adds no behaviour.
 */
using UnityEngine;

public class ForgeItemSelection : MonoBehaviour
{
}
