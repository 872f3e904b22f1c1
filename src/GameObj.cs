/*
 * Spawns one level object from its layout code. InsGameObj finds the first GameObjData with that
 * code in Data.GameObjDatas, picks a prefab by Type, places the clone on the layout grid and turns
 * it. Types 4, 5, 8 and 9 hand the row to a component on the loaded prefab before cloning. Type 7
 * builds a throwaway sprite object to use as the template.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class GameObj : MonoBehaviour
{

    public GameObject SoilObj, BOSSObj, PlayerObj, ConFanTanObj, StarObj, Trigger;

    

    public static void InsGameObj(int code,  int x, int y, float z)
    {
        GameObjData GoData = null;
        List<GameObjData> GoDatas = Data.GameObjDatas;
        for (int i = 0; i < GoDatas.Count; i++)
        {
            if (GoDatas[i].code == code)
            {
                GoData = GoDatas[i];
                break;
            }
        }
        // An unknown code only logs, and nothing is spawned.
        if (GoData==null)
        {
            Debug.Log("GameObjData code not find! code : "+code);
        }
        else
        {
            GameObject pre;
            switch (GoData.Type)
            {
                case 1:
                    pre = Resources.Load("Prefabs/Soil", typeof(GameObject)) as GameObject;
                    break;
                case 2:
                    pre = Resources.Load("Prefabs/BOSS", typeof(GameObject)) as GameObject;
                    break;
                case 3:
                    pre = Resources.Load("Prefabs/Player_xy", typeof(GameObject)) as GameObject;
                    break;
                case 4:
                    pre = Resources.Load("Prefabs/ConFanTanPine", typeof(GameObject)) as GameObject;
                    pre.transform.FindChild("FanTan").GetComponent<PreFanTan>().GameObjData = GoData;
                    break;
                case 5:
                    pre = Resources.Load("Prefabs/star", typeof(GameObject)) as GameObject;
                    pre.GetComponent<PreStar>().GameObjData = GoData;

                    break;
                case 7:
                    pre =new GameObject();
                    pre.AddComponent<SpriteRenderer>();
                    pre.GetComponent<SpriteRenderer>().sprite =Resources.Load(SystemTextData.BGSundriesAtrAddress+GoData.Icon,typeof(Sprite )) as Sprite;
                    break;
                case 8:
                    pre = Resources.Load("Prefabs/InDoor", typeof(GameObject)) as GameObject;
                    pre.GetComponent<PreInDoor>().GameObjData = GoData;
                    break;
                case 9:
                    pre = Resources.Load("Prefabs/OutDoor1", typeof(GameObject)) as GameObject;
                    pre.GetComponent<PerOutDoor>().GameObjData = GoData;
                    break;
                // Type 6, and any other unlisted value, logs and then falls back to the Soil
                // prefab.
                default :
                    Debug.Log("Not find obj Type. Type : " + GoData.Type);
                    pre = Resources.Load("Prefabs/Soil", typeof(GameObject)) as GameObject;
                    break;
            }
            // Uses the same cell-to-world mapping as GameLevelScr.InsObj.
            GameObject instan = Instantiate(pre, new Vector3((x+1)*0.6f-0.3f, (SystemTextData.LevelScreenHeight-y)*0.6f-0.3f,z), pre.transform.rotation) as GameObject;
            if (GoData.Type == 7)
            {
                // The type-7 template was created in the scene only for cloning, so it is
                // destroyed; loaded prefabs are assets and are kept.
                Destroy(pre);
            }
            else
            {
                // Every type except 7 sits 0.1 lower in z than its cell's z.
                instan.transform.position -= new Vector3(0, 0, 0.1f);
            }
           // Rotation is in tenths of a degree: 900 turns the object 90 degrees about z.
           instan.transform.Rotate(0, 0, GoData.Rotation/10.0f);
        }

    }


}
