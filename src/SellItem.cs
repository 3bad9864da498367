/*
 * Holds a Text reference used as an item's description.
 */
using UnityEngine;
using UnityEngine.UI;

public class SellItem : MonoBehaviour
{
    public Text description;
}
