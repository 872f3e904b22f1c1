using UnityEngine;

using System.IO;

/// <summary>
/// Component that only opens a workbook path in the project data folder.
/// </summary>
public class ExcelLoad : MonoBehaviour {

	// Use this for initialization
	void Start () {
    }
	
	// Update is called once per frame
	void Update () {
	
	}


    void XLSX()
    {

        // Throws if the file is absent; the stream is never closed.
        FileStream fileStream = System.IO.File.Open(Application.dataPath + "/UserData.xlsx", FileMode.Open, FileAccess.Read);

    }


    
    
}
