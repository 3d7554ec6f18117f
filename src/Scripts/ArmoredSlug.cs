/*
 * A Monster subtype with no behaviour of its own beyond Monster.
 */
using UnityEngine;

public class ArmoredSlug : Monster
{

}
