using System;
using System.IO;
using UnityEngine;

public static class SharingLegacy
{
#if UNITY_ANDROID
	private static string tempFilename;
	// holds the link to the Android Java code
	private static AndroidJavaClass unity;
	private static AndroidJavaObject currentActivity;
	private static AndroidJavaClass intentClass;
	private static AndroidJavaClass uriClass;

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

	//overload
	public static void Initialize()
	{
		Initialize("ShareImage.jpg");
	}

	public static void Initialize(string tempName)
	{
		tempFilename = tempName;
		unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");
		intentClass = new AndroidJavaClass("android.content.Intent");
		uriClass = new AndroidJavaClass("android.net.Uri");
		isInitDone = true;
	}

	public static void ShareImageTextureOnAndroidWithMethod(string message, Texture2D imageTexture, sharingMethods method)
	{
		Debug.Log("Unitytest: Legacy ShareImageTextureOnAndroidWithMethod " + method.ToString());
		Debug.Log("Unitytest: puzzle package " + Sharing.Packagenames[sharingMethods.Puzzle]);
		if (!isInitDone)
		{
			Initialize();
		}
		cacheMessage = message;
		cacheImageTexture = imageTexture;
		cacheSharingMethod = method;
		PermissionManager.PermissionRequestCallback = ShareImageTextureOnAndroidPermissionCallback;
		PermissionManager.GrantPermission(PermissionManager.AndroidPermission.WRITE_EXTERNAL_STORAGE);
	}

	public static void ShareImageTextureOnAndroidPermissionCallback(bool permissionGranted)
	{
		if (permissionGranted)
		{
			Debug.Log("Unitytest: ShareImageTextureOnAndroidPermissionCallback: granted");
			if (!Directory.Exists(MonkeysPath.ExternalPath + "/tempshare"))
			{
				Directory.CreateDirectory(MonkeysPath.ExternalPath + "/tempshare");
			}
            string pathName = MonkeysPath.ExternalPath + "/tempshare/" + tempFilename;
			byte[] bytes = cacheImageTexture.EncodeToJPG();
			
			using (FileStream SourceStream = new FileStream(pathName, FileMode.Create, FileAccess.Write))
			{
				SourceStream.Write(bytes, 0, bytes.Length);
			}
			
			ShareImageFileFullPathName(pathName, cacheMessage, cacheSharingMethod);
		}
		else
		{
			PopupManager.instance.ShowNotification("Sharing failed. \r\n \r\n For sharing your artwork we need permission to access your files.");
		}
	}

	public static void ShareImageFileOnAndroidWithMethod(string message, string imageFileName, sharingMethods method)
	{
		Debug.Log("Unitytest: ShareImageFileOnAndroidWithMethod: " + imageFileName);
		if (!isInitDone)
		{
			Initialize();
		}
		cacheImageFileName = imageFileName;
		cacheMessage = message;
		cacheSharingMethod = method;
		
		PermissionManager.PermissionRequestCallback = ShareImageFileOnAndroidPermissionCallback;
		PermissionManager.GrantPermission(PermissionManager.AndroidPermission.WRITE_EXTERNAL_STORAGE);
	}
	
	public static void ShareImageFileOnAndroidPermissionCallback(bool permissionGranted)
	{
		Debug.Log("Unitytest: ShareImageFileOnAndroidPermissionCallback");
		if (permissionGranted)
		{
            string pathName;
            if (MonkeysPath.SavingDataPath != MonkeysPath.ExternalPath)
			{
				if (!Directory.Exists(MonkeysPath.ExternalPath + "/tempshare"))
				{
					Directory.CreateDirectory(MonkeysPath.ExternalPath + "/tempshare");
				}
				if (File.Exists(MonkeysPath.ExternalPath + "/tempshare/" + tempFilename))
				{
					File.Delete(MonkeysPath.ExternalPath + "/tempshare/" + tempFilename);
				}
				File.Copy(MonkeysPath.SavingDataPath + "/" + cacheImageFileName, MonkeysPath.ExternalPath + "/tempshare/" + tempFilename);
                pathName = MonkeysPath.ExternalPath + "/tempshare/" + tempFilename;
			}
			else
			{
				pathName = MonkeysPath.SavingDataPath + "/" + cacheImageFileName;
			}
			ShareImageFileFullPathName(pathName, cacheMessage, cacheSharingMethod);
		}
		else
		{
			PopupManager.instance.ShowNotification("Sharing failed. \r\n \r\n For sharing your artwork we need permission to access your files.");
		}
	}

	private static void ShareImageFileFullPathName(string fullPath, string message, sharingMethods method)
	{
        Debug.Log("Unitytest: ShareImageFileFullPathName" + fullPath + " " + message);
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

        Debug.Log("Unitytest: sharing : file://" + fullPath);
        AndroidJavaObject uriObject = uriClass.CallStatic<AndroidJavaObject>("parse", "file://" + fullPath);
		intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_STREAM"), uriObject);
		intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_TEXT"), message);
		if(method != sharingMethods.Email && method != sharingMethods.General)
		{
			intentObject.Call<AndroidJavaObject>("setPackage", Sharing.Packagenames[method]);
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
			intentObject.Call<AndroidJavaObject>("setPackage", Sharing.Packagenames[method]);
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
		AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");
		AndroidJavaObject pm = currentActivity.Call<AndroidJavaObject>("getPackageManager");
		AndroidJavaObject launchIntent = null;
		try
		{
			launchIntent = pm.Call<AndroidJavaObject>("getLaunchIntentForPackage", Sharing.Packagenames[method]);
		}catch (System.Exception)
		{
		}
		
		if(launchIntent == null)
		{
			return false;
		}
		return true;
	}
#endif
}
