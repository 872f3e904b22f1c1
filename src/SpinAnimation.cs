/*
 * Loops a Spine idle animation at start; texBut replaces it with a one-shot hit, and ddd spawns a
 * prefab from Resources.
 */
using UnityEngine;
using Spine.Unity;

public class SpinAnimation : MonoBehaviour {

    public SkeletonAnimation Player_xiaoji;

    void Start () {

        Player_xiaoji.state.AddAnimation(0, "idle", true, 0);

    }

    void Update () {
    
    }

    public void texBut()
    {
        Player_xiaoji.state.SetAnimation(0, "hit", false); 
    }

    public void ddd()
    {
        Instantiate(Resources.Load("Spine/che_001"));
    }
}
