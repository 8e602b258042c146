// Stand-in for the Android runtime-permission plug-in (PermissionManager): the device asks the user at once;
// the answer is a grant unless the host refuses storage access (EngineHost.RefuseStoragePermission).
using System;
using UnityEngine;

public static class PermissionManager
{
    public enum AndroidPermission { WRITE_EXTERNAL_STORAGE }

    public static Action<bool> PermissionRequestCallback;

    public static void GrantPermission(AndroidPermission permission)
    {
        bool granted = !(permission == AndroidPermission.WRITE_EXTERNAL_STORAGE && EngineHost.RefuseStoragePermission);
        EngineHost.Output("permission " + permission + ": " + (granted ? "granted" : "refused"));
        if (PermissionRequestCallback != null) PermissionRequestCallback(granted);
    }
}
