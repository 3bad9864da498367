/*
 * Only data fields: title, productivity, money made, item name and an autograph price defaulting
 * to 16.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class AutographTent : MonoBehaviour
{
    
    public string title;
    public float productivity;
    public int MoneyMade;
    public string itemNameString;
    public int autographPrice = 16;

   

}
