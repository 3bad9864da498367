/*
 * Each frame, unless the pointer is over UI, casts a ray from the mouse to track the placeable
 * object and the tile under the cursor. The cast against objSelMask marks objectToMove as selected
 * while the cursor is on it. The cast against layMask finds the TileProperty under the cursor,
 * returns the previous tile to normal, and outlines the new one. While a selected object is
 * dragged, it snaps the object to the new tile.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class TestRaycast : MonoBehaviour
{
    public LayerMask layMask;
    public Camera mainCam;
    [SerializeField] TileProperty curTileProp;

    public GameObject objectToMove;

    [SerializeField] bool dragging;

    public LayerMask objSelMask;

    public bool objSelected;

    // Update is called once per frame
    void Update()
    {
        Ray ray = mainCam.ScreenPointToRay(Input.mousePosition);

        // Returning early also skips the dragging update, so dragging keeps its last value while
        // the pointer is over UI.
        if (EventSystem.current && EventSystem.current.IsPointerOverGameObject()) return;

        RaycastHit hit;

        // Only a hit on objectToMove sets the flag. A hit on another object in this mask leaves it
        // unchanged, and only a complete miss clears it.
        if (Physics.Raycast(ray, out hit, Mathf.Infinity, objSelMask))
        {
            if (hit.collider.gameObject == objectToMove)
            {
                if (!objSelected)
                {
                    objSelected = true;
                }
            }
        }
        else
        {
            if (objSelected)
                objSelected = false;
        }

        if (Physics.Raycast(ray, out hit, Mathf.Infinity, layMask))
        {
            if (hit.collider.gameObject != null)
            {
                if(hit.collider.gameObject.GetComponent<TileProperty>() != null)
                {
                    // Work happens only when the cursor enters a tile that is not already
                    // selected, so resting on one tile changes nothing.
                    if (!hit.collider.gameObject.GetComponent<TileProperty>().selected)
                    {
                        if (curTileProp)
                        {
                            // The old tile gets its normal outline back only if onTile is false,
                            // so tiles marked onTile keep their colour.
                            if (!curTileProp.onTile)
                            {
                                curTileProp.TileNormal();
                            }
                            curTileProp.selected = false;
                        }

                        curTileProp = hit.collider.gameObject.GetComponent<TileProperty>();
                        curTileProp.selected = true;

                        if (objectToMove && dragging && objSelected)
                        {
                            objectToMove.transform.position = hit.collider.transform.position;
                            if (!curTileProp.onTile)
                            {
                                curTileProp.TileGreen();
                            }
                        }
                        else if (objectToMove == null)
                        {
                            curTileProp.TiledSelected();
                        }
                    }
                }
            }


            // The button state is read after the tile handling, so a new press starts moving the
            // object only from the next frame. It is read only while the ray hits something in
            // layMask.
            if (Input.GetMouseButton(0))
            {
                dragging = true;
            }
            else
            {
                dragging = false;
            }



        }
    }
}
