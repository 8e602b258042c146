using UnityEngine;

// One world unit is one screen pixel, origin bottom-left, for every camera of the scene.
public class CameraControl : MonoBehaviour
{
    [SerializeField] private Camera[] cameras;

    public void setCamera()
    {
        foreach (Camera cam in cameras)
        {
            cam.orthographic = true;
            cam.orthographicSize = Screen.height / 2f;
            cam.transform.position = new Vector3(Screen.width / 2f, Screen.height / 2f, cam.transform.position.z);
        }
    }
}
