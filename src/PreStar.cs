/*
 * Component that holds a GameObjData reference, with empty Start and Update.
 */
using UnityEngine;

public class PreStar : MonoBehaviour
{
    public GameObjData GameObjData;

    void Start()
    {

    }

    void Update()
    {

    }

}
