/*
 * Maps each game event to an analytics call. A public method names the event and lists parameter
 * names and values in turn, and Log pairs them and hands them to the AnySDKAnalytics singleton.
 * Numbers are sent as text, so SDKlogTask(2, "5", "x") sends type=2, level=5, info=x.
 */
using System.Collections.Generic;

/// <summary>
/// The game's analytics events: each call is reported through AnySDK under its own name, with its
/// arguments as parameters.
/// </summary>
public static class StarSDK
{
    public static void SDKOn() { Log("SDKOn"); }
    public static void SDKlogTask(int type, string level, string info) { Log("SDKlogTask", "type", type.ToString(), "level", level, "info", info); }
    public static void SDKfinishTask(string level) { Log("SDKfinishTask", "level", level); }
    public static void SDKfailTask(string level, string reason) { Log("SDKfailTask", "level", level, "reason", reason); }
    public static void lost(string level) { Log("lost", "level", level); }
    public static void win_0stars(string level) { Log("win_0stars", "level", level); }
    public static void win_1stars(string level) { Log("win_1stars", "level", level); }
    public static void win_2stars(string level) { Log("win_2stars", "level", level); }
    public static void win_3stars(string level) { Log("win_3stars", "level", level); }
    public static void error_starCount(string level, string starCount) { Log("error_starCount", "level", level, "stars", starCount); }
    public static void give_up(string level) { Log("give_up", "level", level); }

    static void Log(string eventID, params string[] namesAndValues)
    {
        Dictionary<string, string> paras = new Dictionary<string, string>();
        // Names sit at even positions, each followed by its value. An odd count would throw here,
        // and a repeated name would throw at Add.
        for (int i = 0; i < namesAndValues.Length; i += 2)
        {
            paras.Add(namesAndValues[i], namesAndValues[i + 1]);
        }
        anysdk.AnySDKAnalytics.getInstance().logEvent(eventID, paras);
    }
}
