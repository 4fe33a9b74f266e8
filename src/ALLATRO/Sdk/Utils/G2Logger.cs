/*
 * Writes messages to the Unity console; calls to either Log method are compiled away unless
 * DEBUG_ENABLE is defined.
 */
using System.Diagnostics;

namespace ALLATRO.Sdk.Utils{
	public class G2Logger
	{
		[Conditional("DEBUG_ENABLE")]
		public static void Log (string message)
		{
            UnityEngine.Debug.Log(message);
		}


		[Conditional("DEBUG_ENABLE")]
		public static void Log(string title, string message)
		{
			
		}
	}
}
