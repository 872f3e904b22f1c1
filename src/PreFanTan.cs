using UnityEngine;

/// <summary>
/// A reflector plate; HowMove turns it by HowToMove x 45 degrees, on a hit when AutoMove is 1 and
/// on a tap when CanMove is 1.
/// </summary>
public class PreFanTan : MonoBehaviour
{
    public GameObjData GameObjData;

    public void HowMove()
    {
        transform.Rotate(0, 0, GameObjData.HowToMove * 45);
    }

    void OnMouseDown()
    {
        if (GameObjData.CanMove == 1)
        {
            HowMove();
        }
    }
}
