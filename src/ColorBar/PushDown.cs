/*
 * Animates color pencils as a group: pushing one raises its Animator and lowers every sibling that
 * is marked active or is the rainbow background. Lowered animators are disabled after a delay
 * unless they were raised again meanwhile.
 */
using System.Collections;
using Vectrosity;
using UnityEngine;
using UnityEngine.EventSystems;

public class PushDown : MonoBehaviour
{
    public bool isActiveColor;
    float dontStopAnimationBefore;
    private bool pencilIsUp;

    public void doPush()
    {
        // Marks a two-second real-time window; disableAnimation coroutines started by this
        // component leave animators running if they finish inside it.
        dontStopAnimationBefore = Time.realtimeSinceStartup + 2f;

        // GetComponentsInChildren also returns deeper descendants and the parent itself if it has
        // an Animator, so all of them are compared here.
        foreach (Animator anim in gameObject.transform.parent.gameObject.GetComponentsInChildren<Animator>())
        {
            if (anim.gameObject == gameObject)
            {
                anim.enabled = true;
                anim.SetBool("up", true);
                pencilIsUp = true;

                // The rainbow background can be raised but never counts as the active color.
                if (gameObject.name != "RainbowBackground")
                {
                    isActiveColor = true;
                }

            }

             else if (anim.gameObject.GetComponent<PushDown>().isActiveColor || anim.gameObject.name=="RainbowBackground")
            {
                anim.enabled = true;
                anim.SetBool("up", false);
                anim.gameObject.GetComponent<PushDown>().pencilIsUp = false;
                StartCoroutine(disableAnimation(anim));

                // Pushing the rainbow background lowers the active pencil but leaves its
                // isActiveColor set, so the next pencil push lowers it again.
                if (gameObject.name != "RainbowBackground")
                {
                    anim.gameObject.GetComponent<PushDown>().isActiveColor = false;
                }
            }
        }
    }

    public void DisableAnimatorAfter3Seconds(){
      StartCoroutine(disableAnimation(transform.GetComponent<Animator>()));
    }

    private IEnumerator disableAnimation(Animator anim)
    {
        yield return new WaitForSeconds(3);
        // After 3 scaled seconds the animator is disabled only if its pencil is still down and
        // this component was not pushed in the last 2 real seconds.
        if (!anim.gameObject.GetComponent<PushDown>().pencilIsUp && Time.realtimeSinceStartup > dontStopAnimationBefore)
        {
            anim.gameObject.GetComponent<Animator>().enabled = false;
        }
    }
}
