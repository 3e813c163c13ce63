/*
 * Persists objects as JsonUtility JSON under PlayerPrefs keys and reads them back.
 */
using UnityEngine;

public class CacheUtil {

	public static T FetchInPrefsCache<T>(string keyPrefs, bool forceInst) where T : class, new()
	{
		string caches = PlayerPrefs.GetString( keyPrefs, string.Empty );
		if ( string.IsNullOrEmpty( caches ) ) {
			// An empty string counts as no cache, including one written for a null object.
			return forceInst ? new T() : null;
		}

		return JsonUtility.FromJson<T>( caches );
	}

	public static void Save2PrefsCache(string keyPrefs, object obj)
	{
		string str = obj == null ? string.Empty : JsonUtility.ToJson( obj );
		PlayerPrefs.SetString( keyPrefs, str );
	}
}
