/*
 * Static holder for one object's settings; ObjData writes them into shared static fields, so each
 * call overwrites the values from the previous call.
 */
using System;
public static class FanTanData
{
    /// <summary>
    /// These fields are global, not per object: readers see whatever the last ObjData call stored.
    /// </summary>
    public static int ID;
    public static int Type;
    public static float Rotation;
    public static int FanTanMove;
    public static int HowToMove;
    public static int AutoMove;
    public static int CanMove;


    public static void ObjData(int ObjID )
    {
       // Every case, the default included, assigns the same values, so only ID changes with ObjID;
       // for example ObjData(7) gives ID 7, Type 1, FanTanMove 1, HowToMove 1 and 0 for the rest.
       switch(ObjID )
       {
           case 1:
               ID = ObjID;
               Type = 1;
               Rotation = 0;
               FanTanMove = 1;
               HowToMove = 1;
               AutoMove = 0;
               CanMove = 0;
               break;
           case 2:
               ID = ObjID;
               Type = 1;
               Rotation = 0;
               FanTanMove = 1;
               HowToMove = 1;
               AutoMove = 0;
               CanMove = 0;
               break;
           case 3:
               ID = ObjID;
               Type = 1;
               Rotation = 0;
               FanTanMove = 1;
               HowToMove = 1;
               AutoMove = 0;
               CanMove = 0;
               break;
           case 4:
               ID = ObjID;
               Type = 1;
               Rotation = 0;
               FanTanMove = 1;
               HowToMove = 1;
               AutoMove = 0;
               CanMove = 0;
               break;
           default:
               ID = ObjID;
               Type = 1;
               Rotation = 0;
               FanTanMove = 1;
               HowToMove = 1;
               AutoMove = 0;
               CanMove = 0;
               break;
       }
    }
}
