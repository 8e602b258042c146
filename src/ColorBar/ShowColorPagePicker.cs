/*
 * Shows or hides the page picker by setting its Animator's "shown" bool.
 */
using UnityEngine;

public class ShowColorPagePicker : MonoBehaviour
{
    public GameObject colorPagePicker;
    
    public void ShowPickerPage(bool Shown){
        colorPagePicker.GetComponent<Animator>().SetBool("shown", Shown);
    }
}
