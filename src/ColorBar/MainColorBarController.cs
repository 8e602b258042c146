/*
 * Routes color bar calls to ComplexColorbar or SimpleColorbar depending on
 * SettingsTheme.UseComplexColorbar, and on Start shows only the matching bar object. The flag is
 * read again on every call, so calls follow the flag's current value even if it changes after
 * Start.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using Vectrosity;



public class MainColorBarController : Singleton<MainColorBarController>
{

	[SerializeField]
	private GameObject simpleColorBar;
	[SerializeField]
	private GameObject complexColorBar;

	/// <summary>
	/// Exactly one of the two bar objects is left active.
	/// </summary>
	private void Start(){
		if(SettingsTheme.UseComplexColorbar){
			simpleColorBar.SetActive(false);
			complexColorBar.SetActive(true);
		}else{
		    simpleColorBar.SetActive(true);
			complexColorBar.SetActive(false);
		}
	}

	public void ActivateRainbowTool(bool boolActive){
		if(SettingsTheme.UseComplexColorbar){
			ComplexColorbar.Instance.ActivateRainbowTool(boolActive);
			
		}else{
			SimpleColorbar.Instance.ActivateRainbowTool(boolActive);
		}
	}

	public void ResetColorBar(){
		if(SettingsTheme.UseComplexColorbar){
			ComplexColorbar.Instance.ResetColorBar();
		}else{
			SimpleColorbar.Instance.ResetColorBar();
		}
	}

	public void RebuildColorBar(){
		if(SettingsTheme.UseComplexColorbar){
			ComplexColorbar.Instance.RebuildColorBar();
		}else{
			SimpleColorbar.Instance.RebuildColorBar();
		}
	}

	public void RegisterColorScrollPosition(){
		if(!SettingsTheme.UseComplexColorbar){
			SimpleColorbar.Instance.RegisterColorScrollPosition();
		}else{
			ComplexColorbar.Instance.RegisterColorScrollPosition();
		}
	}

	/// <summary>
	/// The coroutine runs on this component, so it stops if this object is disabled, not the bar's.
	/// </summary>
	public void ShowColorScrollExample(){
		if(!SettingsTheme.UseComplexColorbar){
			StartCoroutine(SimpleColorbar.Instance.ShowColorScrollExample());
		}else{
			StartCoroutine(ComplexColorbar.Instance.ShowColorScrollExample());
		}
	}


	/// <summary>
	/// Only the complex bar keeps a color history; with the simple bar this call does nothing.
	/// </summary>
	public void SaveColorHistory(string coloringPageName){
		if(SettingsTheme.UseComplexColorbar){
			ComplexColorbar.Instance.SaveColorHistory(coloringPageName);
		}
	}

	/// <summary>
	/// Also a no-op for the simple bar.
	/// </summary>
	public void LoadColorHystory(string coloringPageName){
		if(SettingsTheme.UseComplexColorbar){
			ComplexColorbar.Instance.LoadColorHystory(coloringPageName);
		}
	}
}
