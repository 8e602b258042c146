/// <summary>
/// Kinds of page a drawing can start from, mostly in clean and loaded forms.
/// </summary>
public enum ColoringPageTypes
{
	CleanColoringPage, LoadedColoringPage, CleanClearPage, LoadedClearPage, CleanMysteryPage, LoadedMysteryPage,
	CleanCreatedMandala, CleanLoadedMandala, ColoredLoadedMandala
}
