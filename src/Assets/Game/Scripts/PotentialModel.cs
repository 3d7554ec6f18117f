/*
 * Builds a mastery's description from a localized tag, inserting the mastery's own localized name
 * into it when ability_mastery is set.
 */
using UnityEngine;

[CreateAssetMenuAttribute]
public class PotentialModel : ItemModel
{
        [SerializeField] LocalizedString desciption_tag;
        [SerializeField] bool ability_mastery = false;

        protected override void build_description()
        {
                if (ability_mastery) {
                        description = string.Format(desciption_tag.value, get_local_name());
                }
                else {
                        description = desciption_tag.value;
                }
        }
}
