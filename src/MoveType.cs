using UnityEngine;
using System.Collections;

/// <summary>
/// Moves an object in a straight line to a target in their parent's space, then destroys it.
/// </summary>
public static class MoveType
{
    public static IEnumerator MoveByLineOnParent(GameObject obj, GameObject target, float speed)
    {
        // As GameLevelScr.MissileMoveLine, the step is fixed from the first frame's delta time.
        speed *= Time.deltaTime;
        while (obj.transform.localPosition != target.transform.localPosition)
        {
            obj.transform.localPosition = Vector3.MoveTowards(obj.transform.localPosition, target.transform.localPosition, speed);
            yield return 0;
        }
        Object.Destroy(obj);
    }
}
