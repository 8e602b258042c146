/*
 * On mouse down, hands this GameObject to DrawerMain.instance as DragTarget.
 */
using UnityEngine;

public class DragObject : MonoBehaviour
{
	void OnMouseDown()
	{
		DrawerMain.instance.DragTarget = gameObject;
	}
}
