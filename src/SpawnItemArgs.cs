/*
 * Spawn request payload with block ID, item name, parent, start position and move-to position.
 */
using UnityEngine;

public class SpawnItemArgs {
    public int BlockID;
    public string Name;
    public Transform Parent;
    public Vector3 Position;
    public Vector3 PositionMoveTo;
}
