// Stand-in for the AnySDK analytics and sign-in SDK (anysdk): events are printed, the listener is
// recorded for the host, which delivers a callback with SendMessage, and callback messages (JSON
// objects of strings) are read with LitJson. No server is reached.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace anysdk
{
    public class AnySDKAnalytics
    {
        static readonly AnySDKAnalytics instance = new AnySDKAnalytics();
        public static AnySDKAnalytics getInstance() { return instance; }

        public void logEvent(string eventId, Dictionary<string, string> paramMap)
        {
            Console.WriteLine(("[analytics] " + eventId + " " + string.Join(", ", paramMap.Select(p => p.Key + "=" + p.Value))).TrimEnd());
        }
    }

    public class AnySDKUser
    {
        static readonly AnySDKUser instance = new AnySDKUser();
        public static AnySDKUser getInstance() { return instance; }

        public MonoBehaviour Listener { get; private set; }
        public string ListenerMethod { get; private set; }

        public void setListener(MonoBehaviour gameObject, string functionName)
        {
            Listener = gameObject;
            ListenerMethod = functionName;
        }
    }

    public class AnySDKUtil
    {
        public static Dictionary<string, string> stringToDictionary(string message)
        {
            return LitJson.JsonMapper.ToObject<Dictionary<string, string>>(message);
        }
    }
}
