using System.Collections.Generic;
using System.IO;
using UnityEngine;

public static class Sharing
{
#if UNITY_ANDROID

	public static Dictionary<sharingMethods, string> Packagenames
	{
		get
		{
			return packagenames;
		}
	}
	private static string tempSharePath;
	private static string oldExtension;
	private static int fileNumber = 0;

	/**** STATIC VARS ****/

	// holds the link to the Android Java code
	private static AndroidJavaClass unity;
	private static AndroidJavaObject currentActivity;
	private static AndroidJavaClass intentClass;
	private static AndroidJavaClass uriClass;

	private static AndroidJavaClass fileProviderClass;
		
	private static AndroidJavaClass buildVersion;

	// is the init done?
	private static bool isInitDone = false;

	// holds the message that can only be given once (single activity handling)
	private static string cacheMessage;

	// holds the image-name that can only be given once (single activity handling)
	private static string cacheImageFileName;

	// holds the sharing method that can only be given once (single activity handling)
	private static sharingMethods cacheSharingMethod;

	// holds the texture that can only be given once (single activity handling)
	private static Texture2D cacheImageTexture;

	// holds all the android android package names of media thaht are supported for sharing
	private static Dictionary<sharingMethods, string> packagenames = new Dictionary<sharingMethods, string>();

	// this function needs to be called before anything else is going to happen
	// it configures unity communication with can start the sharing
	public static void Initialize()
	{
		packagenames[sharingMethods.Facebook] = "com.facebook.katana";
		packagenames[sharingMethods.Whatsapp] = "com.whatsapp";
		packagenames[sharingMethods.Twitter] = "com.twitter.android";
		packagenames[sharingMethods.Puzzle] = SettingsIni.iniSettings.puzzle_package_name;


		Debug.Log("Unitytest Android version: " + AndroidVersionCode());

		unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");
		intentClass = new AndroidJavaClass("android.content.Intent");
		uriClass = new AndroidJavaClass("android.net.Uri");
		fileProviderClass = new AndroidJavaClass("android.support.v4.content.FileProvider");

		isInitDone = true;
	}
	
	private static string getNewFileNameAndDeleteOldFile(string extension)
	{
		string filename = "tempshare-";
		
		if (fileNumber > 0)
		{
			if (File.Exists(tempSharePath + "/" + filename + fileNumber + oldExtension ))
			{
				File.Delete(tempSharePath + "/" + filename + fileNumber + oldExtension);
			}
		}
		oldExtension = extension;
		if(oldExtension.Substring(0,1) != ".")
		{
			oldExtension = "." + oldExtension;
		}
		fileNumber ++;
		
		return filename + fileNumber + oldExtension;
	}

	public static void SetPuzzlePackage()
	{
		if (packagenames.ContainsKey(sharingMethods.Puzzle))
		{
			packagenames[sharingMethods.Puzzle] = SettingsIni.iniSettings.puzzle_package_name;
		}
		else
		{
			packagenames.Add(sharingMethods.Puzzle, SettingsIni.iniSettings.puzzle_package_name);
		}
	}
	
	// this function can be called manually
	// to share an image in a texture
	// the message is always required for sharing on Android
	public static void ShareImageTextureOnAndroidWithMethod(string message, Texture2D imageTexture, sharingMethods method)
	{
		if (!isInitDone)
		{
			Initialize();
		}
		if (AndroidVersionCode() < 19)
		{
			SharingLegacy.ShareImageTextureOnAndroidWithMethod(message, imageTexture, method);
		}
		else
		{
			tempSharePath  = MonkeysPath.InternalPath + "/tempshare";
			string filename = getNewFileNameAndDeleteOldFile("jpg");
			

			
			if (!Directory.Exists(tempSharePath))
			{
				Directory.CreateDirectory(tempSharePath);
			}

			//Write image to file
			
			byte[] bytes = imageTexture.EncodeToJPG();

			using (FileStream SourceStream = new FileStream(tempSharePath + "/" + filename, FileMode.Create, FileAccess.Write))
			{
				SourceStream.Write(bytes, 0, bytes.Length);
			}

			ShareImageAndTextThroughFileProvider(filename,MonkeysPath.InternalPath,"tempshare", message, method);
		}
	}

	public static void ShareImageFileOnAndroidWithMethod(string message, string imageFileName, sharingMethods method)
	{
		if (AndroidVersionCode() < 19)
		{
			SharingLegacy.ShareImageFileOnAndroidWithMethod(message, imageFileName, method);
		}
		else
		{
			tempSharePath  = MonkeysPath.InternalPath + "/tempshare";
			string filename = getNewFileNameAndDeleteOldFile("png");
			
			if (!Directory.Exists(tempSharePath))
			{
				Directory.CreateDirectory(tempSharePath);
			}
			
			File.Copy(MonkeysPath.SavingDataPath + "/" + imageFileName,MonkeysPath.InternalPath + "/tempshare/" + filename, true);

			ShareImageAndTextThroughFileProvider(filename,MonkeysPath.InternalPath,"tempshare", message, method);
		}
	}



	private static void ShareImageAndTextThroughFileProvider(string fileName, string basePathName, string folderName, string message, sharingMethods method)
	{
		if (!isInitDone)
		{
			Initialize();
		}
		// create intent first, sharing destination will be set later
		// it is easier to pass the parameters like this
		AndroidJavaObject intentObject = new AndroidJavaObject("android.content.Intent");
		intentObject.Call<AndroidJavaObject>("setAction", intentClass.GetStatic<string>("ACTION_SEND"));
		// input is Image/jpeg or Image/png? equal results
		if (method != sharingMethods.Email)
		{
			intentObject.Call<AndroidJavaObject>("setType", "image/jpeg");
		}
		else
		{
			intentObject.Call<AndroidJavaObject>("setType", "message/rfc822");
		}
		// create file object
		Debug.Log("Unitytest: trying to create fileprovider for file " + fileName + " in basepath " + basePathName + " with specific folder " + folderName);
		AndroidJavaObject newBasePath = new AndroidJavaObject("java.io.File",basePathName, folderName);
		AndroidJavaObject file = new AndroidJavaObject("java.io.File",newBasePath,fileName);

		AndroidJavaObject uri = fileProviderClass.CallStatic<AndroidJavaObject>("getUriForFile", currentActivity, Application.identifier + ".fileprovider", file);
		
		intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_STREAM"), uri);

		intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_TEXT"), message);

		intentObject.Call<AndroidJavaObject>("setFlags", 1);
		if(method != sharingMethods.Email && method != sharingMethods.General)
		{
			intentObject.Call<AndroidJavaObject>("setPackage", packagenames[method]);
			currentActivity.Call("startActivity", intentObject);
		}
		else
		{
			AndroidJavaObject chooser = intentClass.CallStatic<AndroidJavaObject>("createChooser", intentObject, "Share");
			currentActivity.Call("startActivity", chooser);
		}
	}
	// ssingle texting
	public static void ShareTextOnAndroidWithMethod(string message, sharingMethods method)
	{
		if (!isInitDone)
		{
			Initialize();
		}
		// create intent first, sharing destination will be set later
		// it is easier to pass the parameters like this

		AndroidJavaObject intentObject = new AndroidJavaObject("android.content.Intent");
		intentObject.Call<AndroidJavaObject>("setAction", intentClass.GetStatic<string>("ACTION_SEND"));
		// input is Image/jpeg or Image/png? equal results
		if (method != sharingMethods.Email)
		{
			intentObject.Call<AndroidJavaObject>("setType", "text/plain");
		}
		else
		{
			intentObject.Call<AndroidJavaObject>("setType", "message/rfc822");
		}
		intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_TEXT"), message);

		if(method != sharingMethods.Email && method != sharingMethods.General)
		{
			intentObject.Call<AndroidJavaObject>("setPackage", packagenames[method]);
			currentActivity.Call("startActivity", intentObject);
		}
		else
		{
			AndroidJavaObject chooser = intentClass.CallStatic<AndroidJavaObject>("createChooser", intentObject, "Share");
			currentActivity.Call("startActivity", chooser);
		}
	}

	public static bool IsPackageInstalledOnAndroid(sharingMethods method)
	{
		if(method == sharingMethods.Email || method == sharingMethods.General)
		{
			return true;
		}
		if (!isInitDone)
		{
			Initialize();
		}
		AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");
		AndroidJavaObject pm = currentActivity.Call<AndroidJavaObject>("getPackageManager");
		AndroidJavaObject launchIntent = null;
		try
		{
			launchIntent = pm.Call<AndroidJavaObject>("getLaunchIntentForPackage", packagenames[method]);
		}catch (System.Exception)
		{
		}

		if(launchIntent == null)
		{
			return false;
		}
		return true;
	}
	
	public static int AndroidVersionCode()
	{
		try{
			string androidVersion = SystemInfo.operatingSystem.Substring(SystemInfo.operatingSystem.IndexOf("API-") + 4, 2);
			return int.Parse(androidVersion);
		}catch (System.FormatException e){
			Debug.Log(e.Message);
		}
		return 0;
	}
#endif
}
