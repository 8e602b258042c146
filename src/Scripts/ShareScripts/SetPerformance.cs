/*
 * doPerformanceTest counts frames over a span in a coroutine. A rate under minFramesPerSecond sets
 * lowPerformance, and setAnimations then keeps the animators off on every page. Only one test runs
 * at a time, and no new test starts once the device is marked slow.
 */
using UnityEngine;
using System.Collections;

// Runs the index decorations' animations only on the index, and stops them for good on a slow device.
public class SetPerformance : MonoBehaviour
{
    [SerializeField] private Animator[] indexAnimators;
    [SerializeField] private float minFramesPerSecond = 20f;
    private bool lowPerformance = false;
    private bool testBusy = false;

    public void setAnimations(string page)
    {
        bool run = page == "index" && !lowPerformance;
        foreach (Animator animator in indexAnimators)
        {
            if (animator != null)
                animator.enabled = run;
        }
    }

    public void doPerformanceTest(string page, bool stopAnimationsWhenSlow, float seconds)
    {
        if (!testBusy && !lowPerformance)
            StartCoroutine(performanceTest(page, stopAnimationsWhenSlow, seconds));
    }

    private IEnumerator performanceTest(string page, bool stopAnimationsWhenSlow, float seconds)
    {
        testBusy = true;
        int frames = 0;
        float startTime = Time.realtimeSinceStartup;
        // Uses real time, so the game's time scale does not skew the count.
        while (Time.realtimeSinceStartup - startTime < seconds)
        {
            yield return null;
            frames++;
        }
        testBusy = false;

        // Example: 40 frames over 2.5 s gives 16 fps, under the 20 fps default, so the animations
        // stop when asked.
        float fps = frames / (Time.realtimeSinceStartup - startTime);
        Debug.Log("Performance test " + page + ": " + fps + " fps");
        if (stopAnimationsWhenSlow && fps < minFramesPerSecond)
        {
            lowPerformance = true;
            // Reapplies to the page shown now, which may differ from the page the test started on.
            setAnimations(WindowManager.instance.ActivePage);
        }
    }
}
