/*
 * Stamina with time-based recovery, kept entirely in static fields. RecoverPowerTime is the moment
 * stamina would be full again, and it is the only value persisted, as six integer prefs.
 * PhysicalPowerStart rebuilds the current power from that time, so it must run before the other
 * methods; StarSceneScr calls it at start. Spending moves the full time later by the cost times
 * TimeRecoverPowerOnMinute minutes, and paid additions move it earlier. The TimeRunning coroutine
 * updates the countdown and grants power while isTimeGoing is set, and GetPowerTimeOnStr formats
 * that countdown.
 */
using UnityEngine;
using System.Collections;

public class PhysicalPower
{
    public static int PowerValue;//当前体力
    public static int RecoverTimeOnSecond;//剩余恢复时间
    public static System.DateTime RecoverPowerTime;//记录恢复体力预计时间
    public static System.TimeSpan recoverTime;//结束时间和现在时间差
    public static bool isTimeGoing = false;//计时器是否启动

   

    public static void PhysicalPowerStart()//体力的开始 初始化
    {
        // When there is no saved recovery time, stamina starts full at MaxPower and the recovery
        // time is set to now.
        if (!PlayerPrefs.HasKey("PlayerPowerMonth"))//没有数据存储
        {
            RecoverPowerTime = System.DateTime.Now;
            //存储体力恢复时间
            SavePower();
            PowerValue = SystemTextData.MaxPower;
        }
        else
        {
            RecoverPowerTime = GetTime();//获取结束时间
            if (System.DateTime.Compare(System.DateTime.Now, RecoverPowerTime) <= 0)//获取现在时间，是否小于等于结束时间
            {
                isTimeGoing = true;//启动计时器
                // This must run before NowadayPower, because NowadayPower reads the recoverTime
                // value it fills.
                RecoverPowerOnTime();//获取剩余时间
                NowadayPower();//计算现在体力
            }
            else//大于直接赋值
            {
                PowerValue = SystemTextData.MaxPower;//当现在时间大于等于结束时间时
            }
        }
    }

    public static void PowerAddByMoney(int power)
    {
        int valueNum = PowerValue + power;
        if (valueNum < SystemTextData.MaxPower)
        {
            // The full time moves earlier by the added units. For example, with 3-minute units,
            // adding 2 below the cap pulls RecoverPowerTime 6 minutes closer.
            RecoverPowerTime = RecoverPowerTime.AddSeconds((-power) 
                * 60 * SystemTextData.TimeRecoverPowerOnMinute);
            PowerValue = valueNum;
        }
        else//当体力大于等于最大体力时
        {
            RecoverPowerTime = System.DateTime.Now;
            PowerValue = SystemTextData.MaxPower;
            isTimeGoing = false;
        }

        SavePower();//储存
    }

    /// <summary>
    /// Unlike PowerAddByMoney, this leaves RecoverPowerTime alone; TimeRunning uses it for each
    /// recovered unit. Reaching the cap clears isTimeGoing.
    /// </summary>
    public static void PowerAdd(int power)//增加体力并修改体力数量
    {
        int valueNum = PowerValue + power;
        if (valueNum < SystemTextData.MaxPower)
        {
            PowerValue = valueNum;
        }
        else
        {
            PowerValue = SystemTextData.MaxPower;
            isTimeGoing = false;
        }

        SavePower();//储存
    }

    /// <summary>
    /// Power clamps at 0, and the result being below the cap only sets the timer flag, without
    /// starting any coroutine; the delay below always uses the full cost, even when power was
    /// clamped.
    /// </summary>
    public static void PowerReduce(int power)//减少体力并修改体力时间
    {
        int valueNum = PowerValue - power;
        if (valueNum < SystemTextData.MaxPower)
        {
            isTimeGoing = true;
        }
        if (valueNum <= 0)
        {
            PowerValue = 0;
            Debug.Log("Power lower than 0!");
        }
        else
        {
            PowerValue = valueNum;
        }
        // If recovery had already finished, the delay counts from now; otherwise it stacks on the
        // pending time. For example, with 5-minute units, spending 2 at full power sets the full
        // time to now plus 600 s.
        if (System.DateTime.Compare(System.DateTime.Now, RecoverPowerTime) >= 0)
        {
            RecoverPowerTime = System.DateTime.Now.AddSeconds(power * 60 * SystemTextData.TimeRecoverPowerOnMinute);
        }
        else
        {
            RecoverPowerTime = RecoverPowerTime.AddSeconds(power * 60 * SystemTextData.TimeRecoverPowerOnMinute);
        }
        SavePower();//储存
    }

    /// <summary>
    /// Only the time is stored, to whole seconds, never PowerValue itself. The month key also acts
    /// as the has-save marker that PhysicalPowerStart checks.
    /// </summary>
    public static void SavePower()
    {
        PlayerPrefs.SetInt("PlayerPowerYear", RecoverPowerTime.Year);
        PlayerPrefs.SetInt("PlayerPowerMonth", RecoverPowerTime.Month);
        PlayerPrefs.SetInt("PlayerPowerDay", RecoverPowerTime.Day);
        PlayerPrefs.SetInt("PlayerPowerHour", RecoverPowerTime.Hour);
        PlayerPrefs.SetInt("PlayerPowerMinute", RecoverPowerTime.Minute);
        PlayerPrefs.SetInt("PlayerPowerSecond", RecoverPowerTime.Second);
    }

    public static void RecoverPowerOnTime()//现在时间和恢复时间差
    {
        // This turns negative once the full time has passed.
        recoverTime = RecoverPowerTime - System.DateTime.Now;
        RecoverTimeOnSecond = (int)recoverTime.TotalSeconds;
    }

    public static void NowadayPower()//计算现在体力
    {
        // Missing units round up: with 5-minute units and 301 s left, (301 + 300 - 0.1) / 60 / 5
        // is 2, so the value is MaxPower - 2.
        if (PowerValue <= SystemTextData.MaxPower)
            PowerValue = SystemTextData.MaxPower - (int)(recoverTime.TotalSeconds + 60 * SystemTextData.TimeRecoverPowerOnMinute - 0.1f) / 60 / SystemTextData.TimeRecoverPowerOnMinute;
    }

    /// <summary>
    /// In this class it is called only after PhysicalPowerStart has found the month key.
    /// </summary>
    public static System.DateTime GetTime()
    {
        System.DateTime dt = new System.DateTime(
            PlayerPrefs.GetInt("PlayerPowerYear", 0),
            PlayerPrefs.GetInt("PlayerPowerMonth", 0),
            PlayerPrefs.GetInt("PlayerPowerDay", 0),
            PlayerPrefs.GetInt("PlayerPowerHour", 0),
            PlayerPrefs.GetInt("PlayerPowerMinute", 0),
            PlayerPrefs.GetInt("PlayerPowerSecond", 0));
        return dt;
    }

    /// <summary>
    /// dt is a private clock advanced one second per pass; whenever real time runs at least a
    /// second ahead of it, it resyncs to now and NowadayPower recomputes power. Each pass then
    /// waits one second.
    /// </summary>
    public static IEnumerator TimeRunning()
    {
        System.DateTime dt = System.DateTime.Now;
        System.TimeSpan charSpan = new System.TimeSpan(0, 0, 0, 1);
        while (isTimeGoing)
        {
            System.DateTime charDt = System.DateTime.Now;
            if (charDt.Subtract(dt) >= charSpan)
            {
                dt = System.DateTime.Now;
                NowadayPower();
            }
            recoverTime = RecoverPowerTime - dt;
            RecoverTimeOnSecond = (int)recoverTime.TotalSeconds;

            dt = dt.AddSeconds(1);

            // One unit is granted each time the remaining seconds land on an exact multiple of a
            // unit. With 5-minute units that happens at 600, 300 and 0.
            if (RecoverTimeOnSecond % (60 * SystemTextData.TimeRecoverPowerOnMinute) == 0)
            {
                PowerAdd(1);
            }

            if (recoverTime.TotalSeconds <= 0)
            {
                isTimeGoing = false;
            }

            Debug.Log(recoverTime);
            yield return new WaitForSeconds(1);
        }
    }

    /// <summary>
    /// This shows the time to the next single unit, not to full, because the remaining seconds are
    /// taken modulo one unit. For example, with 5-minute units and 725 s left, 725 % 300 is 125,
    /// which gives "2:05"; only the seconds are zero-padded.
    /// </summary>
    public static string GetPowerTimeOnStr()
    {
        string strTime = string.Empty;
        if (isTimeGoing)
        {
            int timeSecInt = ((int)recoverTime.TotalSeconds) % (60 * SystemTextData.TimeRecoverPowerOnMinute) % 60;
            int timeMinInt = ((int)recoverTime.TotalSeconds) % (60 * SystemTextData.TimeRecoverPowerOnMinute) / 60;
            string timeSecStr;
            if (timeSecInt > 9)
                timeSecStr = timeSecInt.ToString();
            else
                timeSecStr = "0" + timeSecInt;
            strTime = timeMinInt +":"+ timeSecStr;
        }
        else
        {
            strTime = "FULL";
        }

        return strTime;
    }
}
