/*
 * Holds the colliders and raycast hits, for world and scene, of one touch.
 */
using UnityEngine;

public struct MyTouch
{
    public Collider collider_world;
    public Collider collider_scene;
    public RaycastHit hit_scene;
    public RaycastHit hit_world;

}
