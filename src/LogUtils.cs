/*
 * Writes a debug log line prefixed with the calling behaviour's object name.
 */
using UnityEngine;

public class LogUtils {

	public static void Log(MonoBehaviour o, string msg){
		Debug.Log (string.Format ("['{0}'] : '{1}' ", o.name, msg));
	}

}
