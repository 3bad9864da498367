using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The festival grounds: the tiles, in order, and the three expansion areas. The tiles are handed to
/// the save, each tile's properties being its slot in the tile save.
/// </summary>
public class GridTiles : MonoBehaviour
{
    [Header("Tiles")]
    public TileProperty[] tiles;

    [Header("Expansions")]
    public bool[] boughtExpansions = new bool[3];
    public GameObject[] expansionAreas;

    /// <summary>
    /// Slots past the last tile hold an empty prop (currentObjectOn -1), so the save has no empty
    /// slot.
    /// </summary>
    void Start()
    {
        SaveManager.saveMan.tilePropScripts = new List<TileProperty>(tiles);
        TileProperty.myProp[] slots = SaveManager.saveMan.tileDat.tileProps;
        for (int i = 0; i < slots.Length; i++)
        {
            if (i < tiles.Length)
            {
                slots[i] = tiles[i].properties;
            }
            else
            {
                slots[i] = new TileProperty.myProp { currentObjectOn = -1 };
            }
        }
    }

    /// <summary>
    /// Shows the bought expansion areas and rebuilds the attendees' wander destinations for them.
    /// </summary>
    public void CheckExpansions()
    {
        for (int i = 0; i < expansionAreas.Length; i++)
        {
            expansionAreas[i].SetActive(boughtExpansions[i]);
        }
        FestivalManager.CheckDestinations(boughtExpansions[0], boughtExpansions[1], boughtExpansions[2]);
    }
}
