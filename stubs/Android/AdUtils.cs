// Stand-in for the game's native Android ad bridge, the Java class com.torvilor.jni.AdUtils that
// hosts the ad SDK. It logs what it is asked for; no ad is shown.
using UnityEngine;

namespace com.torvilor.jni
{
    public static class AdUtils
    {
        public static void android_call_action_void(int action, string param) =>
            Debug.Log("AdUtils.android_call_action_void: action " + action + ", param " + param + " (no ad is shown)");
    }
}
