using UnityEngine;

/// <summary>
/// A portal's entrance: a missile entering it comes out at the out-door with the same DoorMark,
/// keeping its velocity.
/// </summary>
public class PreInDoor : MonoBehaviour
{
    public GameObjData GameObjData;

    void OnTriggerEnter2D(Collider2D coler)
    {
        if (coler.tag == "Missile")
        {
            foreach (GameObject outDoor in GameObject.FindGameObjectsWithTag("OutDoor"))
            {
                if (outDoor.GetComponent<PerOutDoor>().GameObjData.DoorMark == GameObjData.DoorMark)
                {
                    coler.transform.position = outDoor.transform.position;
                }
            }
        }
    }
}
