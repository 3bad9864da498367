/*
 * Moves an already placed object across grid tiles and sells it. EditObjectPlacement takes
 * objToEdit as objectToMove, locks the camera and edit buttons, and hands the object to
 * PlacingObject and FestivalManager for placement. Update then raycasts from the mouse each frame:
 * a press on the object grabs it, and while dragging it snaps to each tile the cursor enters.
 * FinishEditing only re-enables the edit buttons. StartSellObject shows the price prompt, and
 * SellItem destroys objToEdit, frees its tiles, updates vendor ownership, pays out and saves.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using BE;

public class TilesManager : MonoBehaviour {
    private Vector3 velocity = Vector3.zero;
    public FestivalManager festMan;
    public MobileRTSCam cameraScript;
    public FoodManager foodMan;
    public LayerMask layMask;
    public Camera mainCam;
    /// <summary>
    /// The tile the cursor last entered; its selected flag stays true until another tile replaces
    /// it.
    /// </summary>
    [SerializeField]
    private TileProperty curTileProp;
    public GameObject objectToMove;
    public PlacingObject objToMoveScript;
    /// <summary>
    /// Holds only a height, added to a tile's position so a snapped object keeps its own y.
    /// </summary>
    private Vector3 propOffSet;
    /// <summary>
    /// Copies whether the left button was held on the last frame the tile ray hit something. It is
    /// set after the move logic, so the frame of the press itself never moves the object.
    /// </summary>
    [SerializeField]
    private bool dragging;
    public GameObject editWin;
    public bool editingVendor;
    private Transform objTransform;
    public GameObject objToEdit;
    public Button editMoveBtn;
    public LayerMask objSelMask;
    /// <summary>
    /// True from a press on objectToMove until a release; while true the camera is frozen and
    /// entering a tile moves the object.
    /// </summary>
    public bool objSelected;
    public Button[] editButtons;
    public Button rotateBtn;
    private bool editingVend;
    public GameObject vendPopup;
    public CanvasGroup vendCanGroup;

    public GameObject sellObjWindow;
    public SellItem sellScript;

    public void SetPropOffSet()
    {
        // Example: an object at (3, 0.5, 7) gives (0, 0.5, 0), and snapping onto a tile at (4, 0,
        // 2) then places it at (4, 0.5, 2). Needs objectToMove already assigned.
        propOffSet = new Vector3(0f, objectToMove.transform.position.y, 0f);
    }

    void Update()
    {
        if(objectToMove)
        {
            Ray ray = mainCam.ScreenPointToRay(Input.mousePosition);

            // Leaving early while the pointer is over UI keeps button clicks from grabbing or
            // moving the object; the null check covers scenes without an EventSystem.
            if(EventSystem.current)
            {
                if(EventSystem.current.IsPointerOverGameObject() == true)
                {
                    return;
                }
            }

            RaycastHit curRay;

            // Grabbing needs a press this frame whose ray hits objectToMove on objSelMask;
            // freezing the camera stops the drag from also panning it.
            if(Physics.Raycast(ray, out curRay, Mathf.Infinity, objSelMask) && Input.GetMouseButtonDown(0))
            {
                if (curRay.collider.gameObject == objectToMove && objSelected == false)
                {
                    MobileRTSCam.cameraCanMove = false;
                    objSelected = true;
                }
            }
            else if (objSelected == true && Input.GetMouseButtonUp(0))
            {
                // This branch runs whenever the grab test fails, so a release anywhere drops the
                // object and unfreezes the camera.
                MobileRTSCam.cameraCanMove = true;
                objSelected = false;
            }

            if(Physics.Raycast(ray, out curRay, Mathf.Infinity, layMask))
            {
                // Skipping an already selected tile means the work below runs once per tile
                // entered, not on every frame the cursor rests there.
                if (curRay.collider.gameObject.GetComponent<TileProperty>() && !curRay.collider.gameObject.GetComponent<TileProperty>().selected)
                {
                    if(curTileProp)
                    {
                        if(!curTileProp.onTile)
                        {
                            curTileProp.TileNormal();
                        }
                        curTileProp.selected = false;
                    }

                    curTileProp = curRay.collider.gameObject.GetComponent<TileProperty>();
                    curTileProp.selected = true;

                    // The object snaps only while the button is held and it has been grabbed.
                    // UpdateGroundCheck re-evaluates the new spot, and the tile turns green unless
                    // onTile is set.
                    if(objectToMove && dragging && objSelected)
                    {
                        objectToMove.transform.position = curRay.collider.transform.position + propOffSet;
                        objToMoveScript.UpdateGroundCheck();

                        if(!curTileProp.onTile)
                        {
                            curTileProp.TileGreen();
                        }
                    }
                    else if(!objectToMove)
                    {
                        curTileProp.TiledSelected();
                    }
                }

                // Updated only when a tile is under the cursor; otherwise the value from the last
                // hit carries over.
                if(Input.GetMouseButton(0))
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

    public void EditObjectPlacement()
    {
        MobileRTSCam.cameraCanMove = false;

        editMoveBtn.interactable = false;

        objectToMove = objToEdit;
        // SetPropOffSet reads objectToMove, so it has to follow this assignment.
        objectToMove.layer = 8;
        SetPropOffSet();

        foreach (Button b in editButtons)
        {
            b.interactable = false;
        }

        objToMoveScript = objectToMove.GetComponent<PlacingObject>();
        // PlacingObject is reset and pointed back at this manager, and FestivalManager's rotation
        // target and the camera's curObj are set to the object, all before placement mode is
        // switched on.
        objToMoveScript.ResetCurrentToMove();
        objTransform = objectToMove.transform;
        editingVendor = true;
        objToMoveScript.tileMan = this;
        festMan.mObjToRotate = objectToMove.transform;
        cameraScript.curObj = objTransform;

        festMan.SetVendorPlacementOn();
        objToMoveScript.isMoving = true;

        foreach (Button b in festMan.finishPlacBtn)
        {
            b.interactable = true;
        }
        rotateBtn.interactable = true;

        // An open vendor popup is hidden through its canvas group rather than deactivated, and
        // editingVend records that it was open.
        if(vendPopup.activeSelf)
        {
            editingVend = true;
            vendCanGroup.alpha = 0f;
            vendCanGroup.interactable = false;
        }

        // Runs last, once isMoving and the offset are set, so the check uses the starting spot.
        objToMoveScript.UpdateGroundCheck();
    }

    public void FinishEditing()
    {
        foreach (Button b in editButtons)
        {
            b.interactable = true;
        }
    }

    public void StartSellObject()
    {
        // Only asks for confirmation; SellItem carries out the sale.
        PlacingObject pProps = objToEdit.GetComponent<PlacingObject>();
        sellScript.description.text = "Are you sure you want to sell this for $" + pProps.sellValue.ToString() + "?";
        sellObjWindow.SetActive(true);
    }

    public void SellItem()
    {
        PlacingObject pProps = objToEdit.GetComponent<PlacingObject>();
        // The tiles under the object are collected and kept in props, because objToEdit is
        // destroyed before they are cleared.
        pProps.GetCurrentTileProperties();
        int venderNum = pProps.vendorNumber;

        if (pProps.isVendor && vendPopup.activeSelf)
        {
            vendPopup.SetActive(false);
        }
        objToMoveScript = null;

        festMan.objectSelected = false;
        festMan.mObjToRotate = null;
        objectToMove = null;
        List<TileProperty> props = pProps.curTileProps;
        // DestroyImmediate removes the object at once, so the tag search below no longer finds the
        // vendor being sold; a deferred Destroy would still count it as a remaining copy.
        DestroyImmediate(objToEdit);
        objToEdit = null;

        for (int i = 0; i < props.Count; i++)
        {
            props[i].objectOn = -1;
            props[i].objectRotation = Quaternion.identity;
            props[i].objectPosition = Vector3.zero;
            props[i].tileUsed = false;
            props[i].SetValues();
        }

        if (pProps.isVendor)
        {
            // The vendor stays purchased while any other Concessions object has the same
            // vendorNumber. For example, selling one of two vendor 3 copies leaves
            // vendorsPurchased[3] true.
            GameObject[] vendors = GameObject.FindGameObjectsWithTag("Concessions");
            List<VendorProperties> vend = new List<VendorProperties>();

            for (int i = 0; i < vendors.Length; i++)
            {
                vend.Add(vendors[i].GetComponent<VendorProperties>());
            }

            bool copyStillPlaced = false;

            foreach (VendorProperties v in vend)
            {
                if (v.vendorNumber == venderNum)
                {
                    copyStillPlaced = true;
                }
            }

            if (!copyStillPlaced)
            {
                foodMan.vendorsPurchased[venderNum] = false;
            }

            foodMan.UpdateVendorsInGame();


        }
        // Pays sellValue, closes both windows and saves, whether or not the item was a vendor.
        PlayerManager.UpdateMoneyAmount(pProps.sellValue);
        sellObjWindow.SetActive(false);
        editWin.SetActive(false);
        SaveManager.SaveDataToDisk();
    }

} // End of script.
