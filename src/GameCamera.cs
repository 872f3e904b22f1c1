using UnityEngine;

/// <summary>
/// Widens the orthographic view on narrow screens so at least 2.81 world units fit horizontally.
/// </summary>
public class GameCamera : MonoBehaviour {

	// Use this for initialization
	void Start ()
	{
	    float width = 2.81f;

	    float size = GetComponent<Camera>().orthographicSize;
	    // Example: 1080x1920 gives aspect 0.5625; size 5 shows 5.625 wide, enough, so nothing
	    // changes.
	    float realityAspect = Screen.width*1.0f/Screen.height;
        
	    //the same with aspect = mainCamera.pixelWidth / mainCameat.pixelHeight
	    float orthographicSizeWidth = size *realityAspect*2.0f  ;

	    if (orthographicSizeWidth <  width)
	    {
            // Solves width = 2·size·aspect for size.
            size = width / (2.0f * realityAspect);
            GetComponent<Camera>().orthographicSize = size;
	    }
        
	}
	
	// Update is called once per frame
	void Update ()
	{
	   
	}
}
