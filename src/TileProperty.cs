/*
 * Marks a grid tile by swapping its renderer between four outline materials, and records what
 * stands on it: a used flag, an object index, and that object's rotation and position. SetValues
 * copies these fields into the nested myProp, and ReloadValues copies them back. properties is
 * created fresh in Awake, so calling ReloadValues before any SetValues resets the fields to
 * myProp's defaults. Awake also shows the normal outline.
 */
using UnityEngine;

public class TileProperty : MonoBehaviour
{
    public MeshRenderer rendererProp;
    public Material redOutline;
    public Material greenOutline;
    public Material normalOutline;
    public Material selectedOutline;

    Material cachedRed;
    Material cachedGreen;
    Material cachedNormal;
    Material cachedSelected;

    public bool selected;
    public bool onTile;
    public bool tileUsed;

    public Quaternion objectRotation;
    public Vector3 objectPosition;
    public int objectOn = -1;

    public myProp properties;
    /// <summary>
    /// The outline materials are copied at Awake. Assigning the public material fields later does
    /// not change what the Tile methods apply.
    /// </summary>
    private void Awake()
    {
        properties = new myProp();
        cachedRed = redOutline;
        cachedGreen = greenOutline;
        cachedNormal = normalOutline;
        cachedSelected = selectedOutline;

        TileNormal();
    }

    public void SetValues()
    {
        properties.tileObjectUsed = tileUsed;
        properties.currentObjectOn = objectOn;
        properties.currentObjectOrientation = objectRotation;
        properties.currentObjectPosition = objectPosition;
    }
    public void ReloadValues()
    {
        tileUsed = properties.tileObjectUsed;
        objectOn = properties.currentObjectOn;
        objectRotation = properties.currentObjectOrientation;
        objectPosition = properties.currentObjectPosition;
    }

    public void TiledSelected()
    {
        rendererProp.material = cachedSelected;
    }
    public void TiledRed()
    {
        rendererProp.material = cachedRed;
    }

    public void TileGreen()
    {
        rendererProp.material = cachedGreen;
    }

    public void TileNormal()
    {
        rendererProp.material = cachedNormal;
    }

    /// <summary>
    /// Plain holder for the tile's saved state, filled by SetValues and read by ReloadValues.
    /// </summary>
    [System.Serializable]
    public class myProp
    {
        public bool tileObjectUsed { get; set; }
        public int currentObjectOn { get; set; }
        public Quaternion currentObjectOrientation { get; set; }
        public Vector3 currentObjectPosition { get; set; }
    }
}
