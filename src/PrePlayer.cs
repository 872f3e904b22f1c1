/*
 * Player launcher: it loops an idle Spine animation, fires a missile on a tap when firing is
 * allowed and no window is open, and tracks missile contacts with the player.
 */
using UnityEngine;
using Spine.Unity;

public class PrePlayer : MonoBehaviour 
{
    public GameObject Missile;
    public static bool isKaiBeenHit;
    public static bool isFireTouchKis;
    private SkeletonAnimation _skeletonAnimation;
    void Start () 
    {
        if (_skeletonAnimation == null)
        {
            _skeletonAnimation = transform.FindChild("che_002").GetComponent<SkeletonAnimation>();
            _skeletonAnimation.state.AddAnimation(0, "idle", true, 0);
        }

        isFireTouchKis = true;
    }

    void Update () 
    {
    }

    void OnMouseDown()
    {
        bool isOpen = GameObject.Find("Canvas").transform.FindChild("topUi").FindChild("UI_Window").gameObject.activeSelf;
        // Firing stays locked until a missile's explosion sets isCanFire again, and MissileNum
        // counts the shots made.
        if (GameLevelScr.isCanFire && !isOpen)
        {
            if (_skeletonAnimation != null)
            {
                // atk plays once on track 1, over the idle loop on track 0.
                _skeletonAnimation.state.AddAnimation(1, "atk", false, 0);
            }
            FireMissile();
            GameLevelScr.MissileNum += 1;
            GameLevelScr.isCanFire = false;
        }
    }

    void FireMissile()
    {
        Instantiate(Missile, transform.position, transform.rotation);
    }

    void OnTriggerEnter2D(Collider2D coler)
    {
        if (coler.tag == "Missile")
        {
            // Contacts alternate: the first missile entry after a reset is ignored, and the next
            // one sets isKaiBeenHit and rearms the skip.
            if (isFireTouchKis)
            {
                isFireTouchKis = false;
                return;
            }

            isKaiBeenHit = true;
            isFireTouchKis = true;
        }
    }

    public void PlayerBeenHit()
    {

    }
}
