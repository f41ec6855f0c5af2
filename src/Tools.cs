/*
 * Static helpers for Unity vector math: wrapped and signed angles, z flattening, component-wise
 * offsets, array copies and swaps. GetDeltaAngle keeps its last result in a static field that
 * every caller shares.
 */
using UnityEngine;

using System.Linq;

public class Tools : MonoBehaviour {


    #region GetDeltaAngle
    /// <summary>
    /// Last result of GetDeltaAngle, overwritten on each call.
    /// </summary>
    static float DeltaCurrentToStartAngle = 0;
    /// <summary>
    /// Wraps currAngle minus beginAngle so a crossing of the 0/360 seam reads as a small step:
    /// begin 350, curr 10 gives -340, below -200, so 360 - 340 = 20; begin 10, curr 350 gives 340,
    /// above 200, so -(360 + 10 - 350) = -20.
    /// </summary>
    public static float GetDeltaAngle(float beginAngle, float currAngle) {
        DeltaCurrentToStartAngle = currAngle - beginAngle;
        if (DeltaCurrentToStartAngle > 200) {
            DeltaCurrentToStartAngle = (360 + beginAngle - currAngle) * -1;
        }
        if (DeltaCurrentToStartAngle < -200) {
            DeltaCurrentToStartAngle = 360 + DeltaCurrentToStartAngle;
        }
        return DeltaCurrentToStartAngle;
    }
    #endregion



    #region ContAngle
    /// <summary>
    /// The cross product of fwd and targetDir, dotted with up, is positive on one side and negative
    /// on the other, giving 1, -1 or 0 when the vectors are parallel.
    /// </summary>
    public static float AngleDir(Vector3 fwd, Vector3 targetDir, Vector3 up) {
        Vector3 perp = Vector3.Cross(fwd, targetDir);
        float dir = Vector3.Dot(perp, up);

        if (dir > 0.0) {
            return 1.0f;
        } else if (dir < 0.0) {
            return -1.0f;
        } else {
            return 0.0f;
        }
    }

    /// <summary>
    /// Turns the unsigned 0..180 result of Vector3.Angle into 0..360 using AngleDir: 90 degrees on
    /// the -1 side becomes 270. Only targetDir is flattened to z = 0; fwd is used as given.
    /// </summary>
    public static float ContAngle(Vector3 fwd, Vector3 targetDir, Vector3 upDir) {
        Tools.RemoveZ(ref targetDir);
        float angle = Vector3.Angle(fwd, targetDir);
        if (Tools.AngleDir(fwd, targetDir, upDir) == -1.0f) {
            return 360.0f - angle;
        } else {
            return angle;
        }
    }
    #endregion

    /// <summary>
    /// Сбрасывает до 0 Z-координату из Vector3
    /// </summary>
    /// <param name="v"></param>
    public static void RemoveZ(ref Vector3 v) {
        v.z = 0;
    }

    /// <summary>
    /// Returns a copy with z replaced, -0.2 by default.
    /// </summary>
    public static Vector3 ShiftToZ(Vector3 v , float z = -0.2f) {
        v.Set(v.x, v.y, z);
        return v;
    }


    /// <summary>
    /// Strips each vector's part along axis so the angle is measured in the plane perpendicular to
    /// it, then makes it negative when the cross product points against axis.
    /// </summary>
    public static float AngleAroundAxis(Vector3 dirA, Vector3 dirB, Vector3 axis) {
        dirA -= Vector3.Project(dirA, axis);
        dirB -= Vector3.Project(dirB, axis);

        float angle = Vector3.Angle(dirA, dirB);
        return angle * (Vector3.Dot(axis, Vector3.Cross(dirA, dirB)) < 0 ? -1 : 1);
    }

    /// <summary>
    /// Adds size to every component rather than multiplying: (1, 1, 1) with 0.1 gives (1.1, 1.1,
    /// 1.1).
    /// </summary>
    public static Vector3 ReScale(Vector3 vect, float size) {
        return new Vector3(vect.x + size, vect.y + size, vect.z + size);
    }

    public static Vector3 ReScaleVector(Vector3 vect, Vector3 by) {
        return new Vector3(vect.x + by.x, vect.y + by.y, vect.z + by.z);
    }

    /// <summary>
    /// Returns the text before the first underscore, so "Ball_3" gives "Ball". With no underscore
    /// IndexOf returns -1 and Substring throws ArgumentOutOfRangeException.
    /// </summary>
    public static string GetClassName(string name)
    {
        var index = name.IndexOf("_", 0);
        return name.Substring(0, index);
    }

    /// <summary>
    /// Builds a new array of the same length with element-wise copies; from must not be null.
    /// </summary>
    public static Vector2[] CopyfromVector2(Vector2[] from)
    {
        var to = new Vector2[from.Length];
        for (int i = 0; i < to.Length; i++)
        {
            to[i] = new Vector2(from[i].x, from[i].y);
        }

        return to;

    }
    

    public static Vector3[] CopyfromVector3(Vector3[] from)
    {
        var to = new Vector3[from.Length];
        for (int i = 0; i < to.Length; i++)
        {
            to[i] = new Vector3(from[i].x, from[i].y, from[i].z);
        }

        return to;

    }

    #region Var
    static public void SwapFloatVars(ref float var1, ref float var2) {
        float tmpFloat;
        tmpFloat = var1;
        var1 = var2;
        var2 = tmpFloat;
    }

    static public void SwapQuaternionVars(ref Quaternion var1, ref Quaternion var2) {
        Quaternion tmpQuaternion;
        tmpQuaternion = var1;
        var1 = var2;
        var2 = tmpQuaternion;
    }

    static public void SwapVector3Vars(ref Vector3 var1, ref Vector3 var2) {
        Vector3 tmpVector3;
        tmpVector3 = var1;
        var1 = var2;
        var2 = tmpVector3;
    }
    #endregion


}
