using UnityEngine;

public class SceneMaid : MonoBehaviour {

    // Use this for initialization
    void Start () {
        Check();
    }
	
	// Update is called once per frame
	void Update () {
	
	}

    //基于单例的场景检测
    void Check()
    {
        GameObject theAudioMaid = GameObject.Find("AudioMaid");
        if (theAudioMaid == null)
        {
            Instantiate(Resources.Load(SystemTextData.MaidAddress + "AudioMaid"));
        }
    }
}
