/*
 * Works out, once per run, the folder used for saved data. On Android it reads the activity's
 * internal and external file folders, then uses the folder stored in PlayerPrefs or, failing that,
 * external if it equals Application.persistentDataPath and internal otherwise. If the Java calls
 * throw, the saving path falls back to persistentDataPath and no preference is read or written.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

public class MonkeysPath : MonoBehaviour
{


	static string internalPath;

	static string externalPath;

	static string savingDatapath;

	public static string InternalPath{
		get{
			return internalPath;
		}
	}

	public static string ExternalPath{
		get{
			return externalPath;
		}
	}

	public static string SavingDataPath{
		get{
			return savingDatapath;
		}
		set{
			// Setting the path also stores it in PlayerPrefs, so later runs reuse it.
			PlayerPrefs.SetString("savingdatapath", value);
			savingDatapath = value;
		}
	}

    


	void Awake(){
		// The fields are static, so only the first Awake in a run with no path set decides it.
		if(savingDatapath == null) { 
			DecideSavingPath();
		}

	}


	public static void DecideSavingPath(){

		try
		{
			using (AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
			{
				using (AndroidJavaObject currentActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity"))
				{
					internalPath = currentActivity.Call<AndroidJavaObject>("getFilesDir").Call<string>("getCanonicalPath");
					externalPath = currentActivity.Call<AndroidJavaObject>("getExternalFilesDir", (object[])null).Call<string>("getCanonicalPath");
				}
			}
		}
		catch (Exception e)
		{
			UnityEngine.Debug.Log(e.ToString());
			// Returning here skips the stored preference, and the internal and external paths keep
			// whatever they held.
			savingDatapath = Application.persistentDataPath;
			return;

		}

		if (PlayerPrefs.HasKey("savingdatapath"))
		{
			savingDatapath = PlayerPrefs.GetString("savingdatapath");
		}
		else
		{
			// The strings must be equal exactly, character for character, for external to be
			// chosen.
			if (Application.persistentDataPath == ExternalPath)
			{
				SavingDataPath = ExternalPath;
			}
			else
			{
				SavingDataPath = InternalPath;
			}
		}


		UnityEngine.Debug.Log("Unitytest: saving datapath: " + SavingDataPath);
		UnityEngine.Debug.Log("Unitytest: internal datapath: " + InternalPath);
		UnityEngine.Debug.Log("Unitytest: external datapath: " + ExternalPath);

	}

}
