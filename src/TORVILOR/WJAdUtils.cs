/*
 * Forwards ad requests from Unity to a static Java method on Android as an action code plus a
 * string; ShowChartboost sends the placement's enum ordinal as text.
 */
using UnityEngine;
namespace TORVILOR{
	public static class WJAdUtils{
	    
		public enum ChartboostLevel
		{
			LEVEL_START_UP,
			LEVEL_CLICK_PLAY_BUTTON,
			LEVEL_RESUME,
			LEVEL_PICTURE,
			LEVEL_LOADING_IN_GAME,
			LEVEL_LOADING_OUT_GAME,
		};
		
	    public const int ACTION_VOID_SHOW_CHARTBOOST = 2000;
				
		public static void ShowChartboost(ChartboostLevel location){
			// For example, LEVEL_RESUME has ordinal 2 and is sent as "2" with action 2000.
			CallAction_Void(ACTION_VOID_SHOW_CHARTBOOST, ((int)location).ToString());
		}
		
		
		private static void CallAction_Void(int actiontype, string param = "")
        {
            // A new Java class handle is made for each call and released when the using block
            // ends.
            using (AndroidJavaClass adJSBridgeCls = new AndroidJavaClass("com.torvilor.jni.AdUtils"))
            {
                adJSBridgeCls.CallStatic("android_call_action_void", actiontype, param);
            }
        }
		
	}
}
