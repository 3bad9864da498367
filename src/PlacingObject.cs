using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// On the root of every placeable prop. A prop stands on one tile, the one under its position.
/// While it moves, the ground check tells FestivalManager whether that tile is free; placing it
/// marks the tile used and writes the prop into the tile save, under its index in
/// SaveManager.propPrefabs.
/// </summary>
public class PlacingObject : MonoBehaviour
{
    [Header("Placing")]
    public TilesManager tileMan;
    public bool isMoving;
    public LayerMask tileMask;
    public List<TileProperty> curTileProps = new List<TileProperty>();
    public CheckParkingLotNear parkingLotCheck;

    [Header("Prop")]
    public int propPrefabIndex;
    public int vendorNumber;
    public int sellValue;
    public bool isVendor;

    [Header("Stage")]
    public bool isStage;
    public string stageName;
    public GameObject stageArrowDirection;

    [Header("Selectors")]
    public Collider[] boxColSelectors;

    TileProperty lastTile;

    void Update()
    {
        // Triggers change the parking check a frame after a move, so the check runs every frame.
        if (isMoving)
        {
            UpdateGroundCheck();
        }
    }

    TileProperty TileUnder()
    {
        RaycastHit hit;
        Ray down = new Ray(transform.position + Vector3.up * 100f, Vector3.down);
        if (Physics.Raycast(down, out hit, Mathf.Infinity, tileMask))
        {
            return hit.collider.GetComponent<TileProperty>();
        }
        return null;
    }

    /// <summary>
    /// canPlaceObject is true when there is a tile under the prop and nothing stands on it; the
    /// tile shows green, or red when used. A moving parking lot also hands on whether a lot, or the
    /// parking zone, is beside it.
    /// </summary>
    public void UpdateGroundCheck()
    {
        TileProperty tile = TileUnder();
        if (lastTile && lastTile != tile)
        {
            lastTile.TileNormal();
        }
        lastTile = tile;

        FestivalManager.canPlaceObject = tile && !tile.tileUsed;
        if (tile)
        {
            if (tile.tileUsed)
            {
                tile.TiledRed();
            }
            else
            {
                tile.TileGreen();
            }
        }

        if (parkingLotCheck)
        {
            FestivalManager.canPlaceParkingObject = parkingLotCheck.nearLot;
        }
    }

    /// <summary>
    /// Makes the placement final: the tile under the prop is used and holds the prop for the save,
    /// the selector colliders turn on, the stage arrow hides, the prop becomes a destination, and
    /// this script stops.
    /// </summary>
    public void DisableScriptAndResetMat()
    {
        GetCurrentTileProperties();
        foreach (TileProperty tile in curTileProps)
        {
            tile.tileUsed = true;
            tile.onTile = true;
            tile.objectOn = propPrefabIndex;
            tile.objectPosition = transform.position;
            tile.objectRotation = transform.rotation;
            tile.SetValues();
            tile.TileNormal();
        }

        for (int i = 0; i < boxColSelectors.Length; i++)
        {
            boxColSelectors[i].enabled = true;
        }
        stageArrowDirection.SetActive(false);

        if (isStage)
        {
            FestivalManager.AddObjectsToStageDestinations(transform);
        }
        else
        {
            FestivalManager.AddObjectsToDestinations(transform);
        }

        isMoving = false;
        lastTile = null;
        enabled = false;
    }

    /// <summary>
    /// Frees the tile under the prop before it is moved again.
    /// </summary>
    public void ResetCurrentToMove()
    {
        GetCurrentTileProperties();
        foreach (TileProperty tile in curTileProps)
        {
            tile.tileUsed = false;
            tile.onTile = false;
            tile.objectOn = -1;
            tile.objectPosition = Vector3.zero;
            tile.objectRotation = Quaternion.identity;
            tile.SetValues();
            tile.TileNormal();
        }
        enabled = true;
    }

    /// <summary>
    /// Fills curTileProps with the tile under the prop now, so it also works for a prop that came
    /// back from the save and was never placed in this run.
    /// </summary>
    public void GetCurrentTileProperties()
    {
        curTileProps.Clear();
        TileProperty tile = TileUnder();
        if (tile)
        {
            curTileProps.Add(tile);
        }
    }
}
