/*
 * Shows a credit number in a UI text label, either set at once or, after a delay, counted step by
 * step from the shown value to the target by chained coroutines.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class Creditcounter : Singleton<Creditcounter> {
	[SerializeField] private Text creditCount;
	
	// Public methods

	public void SetCreditsAfterDelay(float startDelay, int noOfCredits)  {
		StartCoroutine(delay(startDelay, noOfCredits));
	}

	public void SetCreditsDirect(int noOfCredits) {
		creditCount.text = noOfCredits.ToString();
	}
	
	// Private methods
	
	private IEnumerator delay(float delay, int credits)
	{
		yield return new WaitForSeconds(delay);
		StartCoroutine(setCreditsCoroutine(credits));
	}
	
	private IEnumerator setCreditsCoroutine(int noOfCredits)
	{
		// The start value is parsed from the label text, so it must hold a plain integer.
		int NoOfCreditsOld = int.Parse(creditCount.text);
		if (noOfCredits > NoOfCreditsOld)
		{
			for (int i = NoOfCreditsOld; i <= noOfCredits; i++)
			{				
				// Each step waits 0.6s divided by the gap, so 10 to 14 waits 0.15s five times,
				// since both ends are included.
				yield return new WaitForSeconds(0.6f / Mathf.Abs(noOfCredits - NoOfCreditsOld));
				creditCount.text = i.ToString();
			}
		}
		else if (noOfCredits < NoOfCreditsOld)
		{
			for (int i = NoOfCreditsOld; i >= noOfCredits; i--)
			{
				yield return new WaitForSeconds(0.6f / (NoOfCreditsOld - noOfCredits));
				creditCount.text = i.ToString();
			}
		}
	}
}
