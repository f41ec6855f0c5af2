/*
 * A wall between two end circles, WallCircl1 and WallCircl2, for both the level editor and play.
 * Its middle is either the single Walll stretched across the gap or, in the UnderWater and Ice
 * worlds, a row of pooled MiddleWall pieces laid end to end. Calculate stores the direction and
 * free length that DrawSprite reads, so it must run first; Awake runs the pair once after
 * measuring widths and filling the pool, and DragObj runs it every frame while dragging. StartGame
 * and StopGame switch the collider between solid and trigger.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Wall : MainPhysObject {
    /// <summary>
    /// Walll is the stretched middle piece used outside UnderWater and Ice, and is hidden by both
    /// tiled layouts.
    /// </summary>
    public GameObject Walll, WallCircl1, WallCircl2, WallEnd1, WallEnd2;

    private Vector3 globalDirection;
    private Vector3 localDirection;

    /// <summary>
    /// Free length between the end caps, recomputed by Calculate.
    /// </summary>
    private float MiddleWallDistance = 1.4f;
    /// <summary>
    /// Replaced in Awake by the collider's y size times the x scale.
    /// </summary>
    private float MiddleWallWidth = 1.4f;
    //
    private float mainScale;
    private float scale;
    public float radius;
    /// <summary>
    /// Number of pool pieces now shown; the tiled layouts hide the pieces above a new, lower count.
    /// </summary>
    public int MiddleWallCount;
    public List<GameObject> MiddleWalls = new List<GameObject>();
    /// <summary>
    /// Used as the width of both end caps, since Calculate subtracts it twice.
    /// </summary>
    public float WallEnd2Width;

    public override void ChangeColor()
    {
        // Sets myColor on every child mesh renderer, in whatever hierarchy exists at the call.
        var meshRends = gameObject.GetComponentsInChildren<MeshRenderer>();

        foreach (var m in meshRends)
        {
            MeshAlpha.SetColorForMesh(m.gameObject, myColor);
        }
    }

    public override void Awake() {
        base.Awake();
        // Only the x scale is read, so the scale is taken as uniform.
        mainScale = transform.localScale.x;
        // Widths come from each collider's y size, the axis the pieces lay along their up
        // direction.
        MiddleWallWidth = Walll.GetComponent<BoxCollider>().size.y * mainScale;
        WallEnd2Width = WallEnd2.GetComponent<BoxCollider>().size.y * mainScale;

        // Pool of 20 pieces. Other worlds break at once and leave it empty. A longer gap is drawn
        // with the 20 pieces only.
        for (int i = 0; i < 20; i++) {
            GameObject g;
            if (Model.world == World.UnderWater) {
                g = (GameObject)Instantiate(Resources.Load("UnderWater/MiddleWall"));
            }
            else if (Model.world == World.Ice) {
                g = (GameObject)Instantiate(Resources.Load("Ice/MiddleWall"));
            }
            else {
                break;
            }
            // Pieces start hidden; the tiled layout shows as many as the gap needs.
            g.active = false;
            g.transform.parent = MyTransform;
            MiddleWalls.Add(g);
        }

        Calculate();
        DrawSprite();
    }

    public override Vector3 ObjectEditorPosition() {
        return Walll.transform.position;
    }

    /// <summary>
    /// Chooses what to move: a hit tagged wallPart moves the whole wall, a hit whose parent is
    /// tagged WallCircle moves that circle, anything else moves the hit object itself. The grab
    /// offset keeps the object from jumping to the cursor, and layout is recomputed every frame
    /// while the left button is held.
    /// </summary>
    public override IEnumerator DragObj(RaycastHit hit) {
        Transform transformToDrag = null;

        if (hit.collider.tag == "wallPart") {
            transformToDrag = this.transform;
        } else if (hit.transform.parent.tag == "WallCircle") {
            transformToDrag = hit.transform.parent;
        } else {
            transformToDrag = hit.transform;
        }
        var zDistance = transformToDrag.position.z;

        // The Vector2 cast drops z, so only the xy offset from the grab point is kept.
        var delta = (Vector2)(transformToDrag.position - hit.point);          

        LevelEditor.ObjectSelected(gameObject);
        while (Input.GetMouseButton(0)) {
            transformToDrag.position = (Vector3)MyController.MouseScenePos + (Vector3)delta;
            Calculate();
            DrawSprite();
            // The mouse position can change z; Calculate drops z, so layout is unaffected, and the
            // start z is put back here.
            transformToDrag.position = Tools.ShiftToZ(transformToDrag.position, zDistance);
            yield return null;
        }
    }

    /// <summary>
    /// Adds x, or y when x is 0, to every axis of the scale once per Model.waitSec_02 while the
    /// button is held: (0.1, 0) grows (1, 1, 1) to (1.1, 1.1, 1.1), then (1.2, 1.2, 1.2).
    /// </summary>
    public override IEnumerator ResizeObject(Vector2 vectorSize) {
        Vector3 tmpVector3;
        if (vectorSize.x != 0) {
            tmpVector3 = new Vector3(vectorSize.x, vectorSize.x, vectorSize.x);
        }
        else {
            tmpVector3 = new Vector3(vectorSize.y, vectorSize.y, vectorSize.y);
        }
        
        var initScale = transform.localScale;

        while (Input.GetMouseButton(0)) {
            transform.localScale = Tools.ReScaleVector(transform.localScale, tmpVector3);

            LevelEditor.LE.selectedObjectSize = transform.localScale;
            yield return Model.waitSec_02;
        }
        yield return null;
    }

    // -------------------------------------------------
 
    public void Calculate() {
        // The Vector2 cast zeroes z so both directions lie in the xy plane; the global one orients
        // pieces, the local one measures lengths in the parent's space.
        globalDirection = (Vector3)(Vector2)(WallCircl1.transform.position - WallCircl2.transform.position);
        localDirection = (Vector3)(Vector2)(WallCircl1.transform.localPosition - WallCircl2.transform.localPosition);

        // globalDirection points from WallCircl2 to WallCircl1, so the two circles end up facing
        // each other.
        WallCircl2.transform.up = globalDirection.normalized;
        WallCircl1.transform.up = WallCircl2.transform.up * -1;
        // Circles 6 apart locally with caps 1 wide leave 4; overlapping circles give a negative
        // value.
        MiddleWallDistance = localDirection.magnitude - WallEnd2Width * 2;
    }

    public void DrawSprite() {
        if (Model.world == World.UnderWater) {
            DrawSprite_UnderWater();
            return;
        }
        else if (Model.world == World.Ice) {
            DrawSprite_Ice();
            return;
        }

  
        // Stretches Walll along y by free length over piece width (4 / 1.4 is about 2.86) and
        // centres it one cap width plus half the free length from WallCircl2.
        Walll.transform.localScale = new Vector3(Walll.transform.localScale.x, MiddleWallDistance / MiddleWallWidth, Walll.transform.localScale.z);
            Walll.transform.up = globalDirection.normalized;
            Walll.transform.localPosition = WallCircl2.transform.localPosition + localDirection.normalized * WallEnd2Width +
                                            localDirection.normalized * MiddleWallDistance / 2;

    }

    public void DrawSprite_UnderWater() {
        Walll.SetActiveRecursively(false);
        // Rounds up so the pieces cover the gap: 4 / 1.4 is about 2.86, giving 3 pieces. A free
        // length of 0.01 or less, negative included, gives none, and the count never exceeds the
        // pool.
        var count = (int)Mathf.Ceil(MiddleWallDistance / MiddleWallWidth);
        if (MiddleWallDistance <= 0.01f) {
            count = 0;
        }
        count = Mathf.Min(count, MiddleWalls.Count);

        if (MiddleWallCount > count) {
            // Hides pieces from the old count down to the new one; the pieces below stay on and
            // are placed again below.
            for (int i = MiddleWallCount; i > count; i--) {
                MiddleWalls[i - 1].active = false;
            }
        }

        MiddleWallCount = count;
        Vector3 lastPos = new Vector3(0, 0, 0);
        for (int i = 0; i < MiddleWallCount; i++) {
            if (i == 0) {
                // The first centre lies one cap width plus half a piece from WallCircl2, and each
                // later one is a full piece further: cap 1 and piece 1.4 give 1.7, 3.1 and 4.5.
                lastPos =
                    localDirection.normalized * WallEnd2Width + localDirection.normalized * MiddleWallWidth / 2;
                    MiddleWalls[i].transform.localPosition = WallCircl2.transform.localPosition + lastPos;
            }
            else {
                lastPos = MiddleWalls[i - 1].transform.localPosition + localDirection.normalized * MiddleWallWidth;
                MiddleWalls[i].transform.localPosition = lastPos;
            }
            // Local z is forced to 0 so every piece sits in the wall's plane.
            MiddleWalls[i].transform.localPosition = new Vector3(MiddleWalls[i].transform.localPosition.x,
                                                                 MiddleWalls[i].transform.localPosition.y,
                                                                 0);
            MiddleWalls[i].active = true;
            MiddleWalls[i].transform.up = globalDirection;
        }
    }

    /// <summary>
    /// Same layout as DrawSprite_UnderWater.
    /// </summary>
    public void DrawSprite_Ice() {
        Walll.SetActiveRecursively(false);
        var count = (int)Mathf.Ceil(MiddleWallDistance / MiddleWallWidth);
        if (MiddleWallDistance <= 0.01f) {
            count = 0;
        }
        // The count is capped by the pool, which the Ice branch of Awake fills.
        count = Mathf.Min(count, MiddleWalls.Count);

        if (MiddleWallCount > count) {
            for (int i = MiddleWallCount; i > count; i--) {
                MiddleWalls[i - 1].active = false;
            }
        }

        MiddleWallCount = count;
        Vector3 lastPos = new Vector3(0, 0, 0);
        for (int i = 0; i < MiddleWallCount; i++) {
            if (i == 0) {
                lastPos =
                    localDirection.normalized * WallEnd2Width + localDirection.normalized * MiddleWallWidth / 2;
                MiddleWalls[i].transform.localPosition = WallCircl2.transform.localPosition + lastPos;
            } else {
                lastPos = MiddleWalls[i - 1].transform.localPosition + localDirection.normalized * MiddleWallWidth;
                MiddleWalls[i].transform.localPosition = lastPos;
            }
            MiddleWalls[i].transform.localPosition = new Vector3(MiddleWalls[i].transform.localPosition.x,
                                                                 MiddleWalls[i].transform.localPosition.y,
                                                                 0);
            MiddleWalls[i].active = true;
            MiddleWalls[i].transform.up = globalDirection;
        }
    }
    // ----------------------------------------------------------------------------------------------

    public override void Serialize() {
        SaveLoadManager.SerializeWall(gameObject);
    }

    public override void DeSerialize() {
        SaveLoadManager.DeSerializeWall(gameObject);
    }

    /// <summary>
    /// Removes the whole wall object, end circles and pieces included.
    /// </summary>
    public virtual void DeleteFromField() {
        Destroy(gameObject);
    }
    // ----------------------------------------------------------------------------------------------

    public override void StartGame() {
        // Any exception, such as the object having no collider, is caught and ignored, so the call
        // then does nothing.
        try {
            // Solid during play so other bodies collide with the wall.
            collider.isTrigger = false;
        }
        catch {
        }
    }

    public override void StopGame() {
        try {
            // Trigger while stopped, so bodies pass through and only trigger events fire.
            collider.isTrigger = true;
        }
        catch {
        }
    }
}
