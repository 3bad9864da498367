using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The player's cash and which items are locked. The lock arrays are the save data's own, so an
/// unlock is saved with them; propsLocked holds one entry per prop type for FestivalManager.SetVendor.
/// </summary>
public class PlayerManager : MonoBehaviour
{
    public static int mCurrentCash;
    public static PlayerManager playerManThis;

    [Header("Cash")]
    public Text cashText;

    [Header("Locks")]
    public bool[] lockStatus_Concession;
    public bool[] lockStatus_Misc;
    public bool[] lockStatus_Stages;
    public bool[] propsLocked = new bool[33];

    /// <summary>
    /// The prop type each concession slot guards; the slot is the food vendor's vendorNumber.
    /// </summary>
    static readonly int[] concessionProps = { 1, 2, 3, 25, 26, 27, 13, 28, 29, 30, 31, 32 };

    /// <summary>
    /// The prop type each misc slot guards. Prop types in neither table are never locked.
    /// </summary>
    static readonly int[] miscProps = { 6, 7, 10, 0, 11, 12, 18, 14, 5, 24, 17, 19, 22, 21 };

    void Awake()
    {
        playerManThis = this;
    }

    /// <summary>
    /// Also shows cash the save set directly.
    /// </summary>
    void Update()
    {
        ShowCash();
    }

    static void ShowCash()
    {
        playerManThis.cashText.text = "$" + mCurrentCash.ToString();
    }

    /// <summary>
    /// True adds the amount; false deducts it, as purchases, stages, talent and wages do.
    /// </summary>
    public void UpdateMoney(int amount, bool add)
    {
        UpdateMoneyAmount(add ? amount : -amount);
    }

    /// <summary>
    /// Adds the amount; a negative amount takes money away.
    /// </summary>
    public static void UpdateMoneyAmount(int amount)
    {
        mCurrentCash += amount;
        ShowCash();
    }

    /// <summary>
    /// Clears the lock of one "Concession", "Misc" or "Stage" slot.
    /// </summary>
    public static void UnlockItem(string type, int index)
    {
        if (type == "Concession")
        {
            playerManThis.lockStatus_Concession[index] = false;
        }
        else if (type == "Misc")
        {
            playerManThis.lockStatus_Misc[index] = false;
        }
        else if (type == "Stage")
        {
            playerManThis.lockStatus_Stages[index] = false;
        }
        playerManThis.UpdatePropLocks();
    }

    /// <summary>
    /// Keeps the given arrays themselves, not copies, and rebuilds propsLocked from them.
    /// </summary>
    public void GetPlayerItemLocks(bool[] concession, bool[] misc, bool[] stages)
    {
        lockStatus_Concession = concession;
        lockStatus_Misc = misc;
        lockStatus_Stages = stages;
        UpdatePropLocks();
    }

    void UpdatePropLocks()
    {
        propsLocked = new bool[33];
        for (int i = 0; i < concessionProps.Length && i < lockStatus_Concession.Length; i++)
        {
            propsLocked[concessionProps[i]] = lockStatus_Concession[i];
        }
        for (int i = 0; i < miscProps.Length && i < lockStatus_Misc.Length; i++)
        {
            propsLocked[miscProps[i]] = lockStatus_Misc[i];
        }
    }
}
