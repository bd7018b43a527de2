/*
 * Finds a type's toggle by using the enum value as an index into toggles, so the array needs at
 * least eight entries in enum order, from SWORD at 0 to ROBE at 7.
 */
using UnityEngine;
using UnityEngine.UI;

public class EquipmentCondition : MonoBehaviour
{
    public ToggleStatus[] toggles;

    public enum CONDITION_TYPE
    {
        SWORD = 0,
        SPEAR = 1,
        GUN = 2,
        BOW = 3,
        STAFF = 4,
        HEAVY_ARMOR = 5,
        LIGHT_ARMOR = 6,
        ROBE = 7,
    }

    public GameObject GetToggleObject(CONDITION_TYPE type)
    {
        return toggles[(int)type].gameObject;
    }
}
