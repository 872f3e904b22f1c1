using UnityEngine;

/// <summary>
/// A portal's exit, found by its DoorMark.
/// </summary>
public class PerOutDoor : MonoBehaviour
{
    public GameObjData GameObjData;
}
