/*
 * Sets the app's user-facing text from the device's system language when this component wakes. It
 * fills the serialized Text labels directly and also sets static strings that other code reads,
 * such as push, share and restore messages. It then loads a per-language Resources folder and puts
 * any sprites whose names match button GameObjects onto those buttons. Under
 * SettingsTheme.IsSimpleTheme, Awake sets only the two push strings and returns early, skipping
 * the labels, sprites and promo table. setLocalizedPrice fills the price labels on request.
 * GetOtherAppPromoText builds cross-promotion lines from the static title table and prefix/suffix
 * that LoadOtherAppTitles fills during Awake.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class SettingsLocale : MonoBehaviour {

	/// <summary>
	/// Cached result of the scene search below; static, so every caller shares one reference.
	/// </summary>
	static SettingsLocale _instance;
	
	
	public static SettingsLocale instance {
		get {
			
			// Unity's overloaded == also reports a destroyed component as null, so the search runs
			// again after the cached object is destroyed, not only on first access.
			if (_instance == null) {
				// Returns the first active SettingsLocale found in the loaded scenes, or null if
				// there is none; the getter then returns that null as-is.
				_instance = FindObjectOfType<SettingsLocale> ();
			}
			
			return _instance;
		}
	}


	/// <summary>
	/// Holds every asset returned by Resources.LoadAll, not only sprites. Only the non-simple
	/// branch of Awake assigns it, so under the simple theme it stays null.
	/// </summary>
	private object[] localizedSprites;

	/// <summary>
	/// Hands out the same array reference Awake stored, so callers see null until that load has
	/// run.
	/// </summary>
	public object[] LocalizedSprites {
		get {
			return localizedSprites;
		}
	}
	
	// Use this for initialization
	void Awake () {


		// The return below ends Awake early, so under this theme LoadOtherAppTitles is never
		// reached, and the labels, LanguageCode, PathToLocaleFile and the other static strings are
		// not assigned here.
		if(SettingsTheme.IsSimpleTheme)
		{
			PushText1 = "Do you want to finish your coloring page?";
			PushTextNew = "We added new coloring pages. Enjoy Coloring!";
			return;
		}
		else
		{

		// Base path. Each case appends a language suffix, for example German gives
		// "Translate/translatesheet_de", which is loaded after the switch.
		PathToLocaleFile = "Translate/translatesheet_";
		
		// Only the exact enum values listed get their own case; any other system language,
		// including ChineseSimplified and ChineseTraditional, which are separate SystemLanguage
		// values from Chinese, falls through to the English default. Every Text field written here
		// must be assigned in the inspector, because each case writes to them without null checks.
		switch (Application.systemLanguage)
		{
		case SystemLanguage.Dutch:
			
			//Belgium/Netherlands
			
			PathToLocaleFile += "nl";
			
			// LanguageCode always equals the suffix appended to PathToLocaleFile in the same case,
			// including "cn" for Chinese.
			LanguageCode = "nl";
			
			AskRateText.text	= "Vind je dit een Leuke app?";
			AskRateTextIndex.text = "Vind je dit een Leuke app?";
			AskRateTextWP = "Vind je dit een leuke app? Help ons met een rating.";
			// AskRateTitleWP is set to the empty string in every case, so the rating prompt for
			// that platform carries only its body text.
			AskRateTitleWP = string.Empty;
			ShareTitle = "Leuke Tekening";
			ShareMessage = "Ook zin om te tekenen? Maak je eigen: ";
			LoadingText.text = "Laden";
			LoadingTextBackground.text = "Laden";
			SavingText.text = "Opslaan..";
			UpdateText.text = "We hebben deze app volledig opnieuw ontworpen. Ontdek alle nieuwe mogelijkheden! Veel plezier!";
			PushText1 = "Zin om je kleurplaat af te maken?";
			PushTextNew = "Nieuwe kleurplaten beschikbaar!";
			
			
			noadsText.text 		= "Nooit meer advertenties in deze app?";
			noadsPromoText.text = "Nooit meer advertenties in deze app?";
			restoreText.text 	= "Al eerder gekocht? ";
			restorePopupTitle 	= "Herstellen aankoop";
			restorePopupSucces 	= "Gelukt";
			restoreFailed 		= "Mislukt";
			AskFacebookText.text = "Wil je vrienden mee laten genieten? Deel deze app op Facebook.";
			
			
			PuzzleQuestionText.text = "Installeer onze puzzel app en maak een puzzel van je kleurplaat?";
			PuzzleTitleText.text 	= "Puzzel maken?";

			
			break;
			
		case SystemLanguage.German:
			
			//Austria/Germany
			
			PathToLocaleFile += "de";
			
			LanguageCode = "de";
			
			AskRateText.text	= "Nette app?";
			AskRateTextIndex.text = "Nette app?";
			AskRateTextWP = "Nette app? Bitte geben Sie eine Rezension..";
			AskRateTitleWP = string.Empty;
			ShareTitle = "Schöne Zeichnung";
			ShareMessage = "Lust zu malen? Erstelle deine eigenen Entwürfe: ";
			LoadingText.text = "Wird geladen";
			LoadingTextBackground.text = "Wird geladen";
			SavingText.text = "..Speichern..";
			UpdateText.text = "Wir haben diese App neu gestaltet. Entdecke alle neuen Funktionen. Viel Spaß!";
			PushText1 = "Möchten Sie Ihre Zeichnung fortsetzen?";
			PushTextNew = "Neue Malvorlagen verfügbar!";
			noadsText.text 		= "Keine Anzeigen in dieser App?";
			noadsPromoText.text = "Keine Anzeigen in dieser App?";
			restoreText.text 	= "Bereits gekauft? ";
			restorePopupTitle 	= "Wiederherstellen kauf";
			restorePopupSucces 	= "Erfolgreich";
			restoreFailed 		= "Nicht erfolgreich";	
			
			
			AskFacebookText.text = "Bitte teilen Sie diese App auf Facebook..";
			
			PuzzleQuestionText.text = "Installiere unsere Puzzle App um ein Puzzle deiner Malvorlage zu erstellen?";
			PuzzleTitleText.text 	= "Puzzle erstellen?";
			
			break;
			
		case SystemLanguage.French:

			PathToLocaleFile += "fr";	

			LanguageCode = "fr";
			
			AskRateText.text	= "Tu aimes cette app?";
			AskRateTextIndex.text = "Tu aimes cette app?";
			AskRateTextWP = "Tu aimes cette app? S'il vous plait nous donner votre avis..";
			AskRateTitleWP = string.Empty;
			ShareTitle = "Joli Dessin";
			ShareMessage = "Tu veux dessiner ? Creer ton dessin: ";
			LoadingText.text = "Chargement..";
			LoadingTextBackground.text = "Chargement..";
			SavingText.text = "..Enregistrement..";
			UpdateText.text = "Nous avons actualise cette app. Decouvre les nouvelles fonctions. Amuse-toi bien !";
			PushText1 = "Vous voulez terminer votre dessin?";
			PushTextNew = "Nouveaux dessins disponibles!";
			noadsText.text 		= "Supprimer les annonces dans cette app?";
			noadsPromoText.text = "Supprimer les annonces dans cette app?";
			restoreText.text 	= "Deja achete? ";
			restorePopupTitle 	= "Restaurer des achats";
			restorePopupSucces 	= "Succes";
			restoreFailed 		= "Manque";
			
			AskFacebookText.text = "Partagez cette app sur Facebook..";
			
			PuzzleQuestionText.text = "Installez notre app de puzzle pour faire un puzzle de votre coloration?";
			PuzzleTitleText.text 	= "Créer un puzzle?";
			
			break;

		case SystemLanguage.Portuguese:
			
			//Brazil/Portugal..
			
			PathToLocaleFile += "pt";
			
			LanguageCode = "pt";
			
			AskRateText.text	= "Voce gosta deste aplicativo?";
			AskRateTextIndex.text = "Voce gosta deste aplicativo?";
			AskRateTextWP = "Voce gosta deste aplicativo? Por favor, de-nos uma classificacao.";
			AskRateTitleWP = string.Empty;
			ShareTitle = "Desenho bonito";
			ShareMessage = "Também gosta de desenhar? Crie o seu proprio:";
			LoadingText.text = "Carregando..";
			LoadingTextBackground.text = "Carregando..";
			SavingText.text = "..Salvando..";
			UpdateText.text = "O nosso aplicativo foi completamente remodelado. Descubra todas as novas funcionalidades. Divirta-se!";
			PushText1 = "Você quer terminar o seu desenho?";
			PushTextNew = "Novas páginas para colorir disponível!";
			noadsText.text 		= "Remover anuncios nesta aplicativo?";
			noadsPromoText.text = "Remover anuncios nesta aplicativo?";
			restoreText.text 	= "Ja adquiridos? ";
			restorePopupTitle 	= "Restaurar Compras";
			restorePopupSucces 	= "Sucesso";
			restoreFailed 		= "Falhou";
			
			AskFacebookText.text = "Compartilhe este app no Facebook..";
			
			PuzzleQuestionText.text = "Instale nosso application de quebra-cabeça para criar um quebra-cabeca da sua pagina de colorir";
			PuzzleTitleText.text 	= "Crie quebra-cabecas?";
			
			break;

		case SystemLanguage.Spanish:
			
			//Spain
			
			PathToLocaleFile += "es";
			
			LanguageCode = "es";
			
			AskRateText.text	= "¿Te gusta esta app?";
			AskRateTextIndex.text = "¿Te gusta esta app?";
			AskRateTextWP = "¿Te gusta esta app? Por favor dénos una opinión.";
			AskRateTitleWP = string.Empty;
			ShareTitle = "Bonito dibujo";
			ShareMessage = "¿Quieres dibujar también? Crea tu propio dibujo: ";
			LoadingText.text = "Cargando..";
			LoadingTextBackground.text = "Cargando..";
			SavingText.text = "..Guardando..";
			UpdateText.text = "Hemos redisenado por completo esta app. Descubre todas las nuevas posibilidades. ¡Disfruta!";
			PushText1 = "Usted quiere terminar su dibujo?";
			PushTextNew = "Nuevas páginas para colorear disponible!";
			noadsText.text 		= "Evitar los anuncios en esta app?";
			noadsPromoText.text = "Evitar los anuncios en esta app?";
			restoreText.text 	= "Ya comprado? ";
			restorePopupTitle 	= "Restaurar Compras";
			restorePopupSucces 	= "Exitoso";
			restoreFailed 		= "Fracasado";
			
			AskFacebookText.text = "Compartir esta app en Facebook..";
			
			PuzzleQuestionText.text = "Instalar nuestra aplicacion de rompecabezas para crear un rompecabezas de tu pagina para colorear?";
			PuzzleTitleText.text 	= "Crear rompecabezas?";
			
			break;
			
		case SystemLanguage.Italian:
			
			//Italy..
			
			PathToLocaleFile += "it";
			
			LanguageCode = "it";
			
			AskRateText.text	= "Ti piace questa app? ";
			AskRateTextIndex.text = "Ti piace questa app? ";		
			AskRateTextWP = "Ti piace questa app? Vi preghiamo di darci un voto.";
			AskRateTitleWP = string.Empty;
			ShareTitle = "Bel disegno";
			ShareMessage = "Anche a te piace disegnare? Prova anche tu: ";
			LoadingText.text = "Caricamento..";
			LoadingTextBackground.text = "Caricamento..";
			SavingText.text = "..Salvataggio..";
			UpdateText.text = "Questa app è stata completamente ridisegnata! Scopri tutte le nuove funzionalità! Buon divertimento!";
			PushText1 = "Vuoi finire il disegno?";
			PushTextNew = "Nuove pagine da colorare disponibili!";
			noadsText.text 		= "Rimuovere gli annunci in questa app?";
			noadsPromoText.text = "Rimuovere gli annunci in questa app?";
			restoreText.text 	= "Già acquistato? ";
			restorePopupTitle 	= "Ripristinare acquisti";
			restorePopupSucces 	= "Successo";
			restoreFailed 		= "Non riuscita";
			
			AskFacebookText.text = "Condividi questa app su Facebook..";
			
			PuzzleQuestionText.text = "Installare nostro puzzle app per fare un puzzle di vostra colorazione?";
			PuzzleTitleText.text 	= "Creare di puzzle?";
			
			break;
		case SystemLanguage.Russian:
			
			PathToLocaleFile += "ru";
			
			LanguageCode = "ru";
			
			AskRateText.text	= "Понравилось приложение?";
			AskRateTextIndex.text = "Понравилось приложение?";
			AskRateTextWP = "Понравилось приложение? Пожалуйста, дайте нам голос.";
			AskRateTitleWP = string.Empty;
			// Only AskRateText, noadsText, noadsPromoText and restoreText are switched to Unity's
			// built-in Arial font; every other label keeps the font it was given in the scene. The
			// Chinese case does the same for the same four labels.
			AskRateText.font = (Resources.GetBuiltinResource(typeof(Font), "Arial.ttf")) as Font;
			
			ShareTitle = "Красивая графика";
			ShareMessage = "Нравится рисунок? Создай свой:  ";
			LoadingText.text = "Загрузка…";
			LoadingTextBackground.text = "Загрузка…";
			SavingText.text = "Сохранение";
			UpdateText.text = "Мы изменили дизайн. Раскрой новые возможности игры!";
			PushText1 = "Вы хотите, чтобы закончить свой рисунок?";
			PushTextNew = "Новые раскраски доступны!";
			noadsText.text 		= "удалить объявления в этом приложении.";
			noadsText.font = (Resources.GetBuiltinResource(typeof(Font), "Arial.ttf")) as Font;		
			noadsPromoText.text = "удалить объявления в этом приложении.";
			noadsPromoText.font = (Resources.GetBuiltinResource(typeof(Font), "Arial.ttf")) as Font;
			restoreText.text 	= "уже купили? ";
			restoreText.font = (Resources.GetBuiltinResource(typeof(Font), "Arial.ttf")) as Font;
			restorePopupTitle 	= "восстановить покупку";
			restorePopupSucces 	= "успех";
			restoreFailed 		= "не удалось";
			
			// The Facebook prompt is left as the English sentence in this case and in the Chinese
			// case.
			AskFacebookText.text = "Please share this app on Facebook";
			
			PuzzleQuestionText.text = "Установите наше приложение головоломки, чтобы сделать головоломку вашей раскраски";
			PuzzleTitleText.text 	= "Создать пазл";
			
			break;
			
		case SystemLanguage.Chinese:
			
			
			PathToLocaleFile += "cn";
			
			LanguageCode = "cn";
			
			AskRateText.text	= "评价我们?";
			AskRateTextIndex.text = "评价我们?";
			AskRateTextWP = "评价我们? 请给我们一票。";
			AskRateTitleWP = string.Empty;
			AskRateText.font = (Resources.GetBuiltinResource(typeof(Font), "Arial.ttf")) as Font;
			
			// Chinese sets an empty share title, while the default case does not assign ShareTitle
			// at all, so there it keeps its previous value.
			ShareTitle = string.Empty;
			ShareMessage = "也喜欢画画吗？创作你自己的：";
			LoadingText.text = "载入中…";
			LoadingTextBackground.text = "载入中…";
			SavingText.text = "保存中";
			UpdateText.text = "我们完全重新设计了该app，请体验所有的新功能。祝你玩开心！";		
			PushText1 = "你要完成你的圖紙？";
			PushTextNew = "新的着色页可用";
			noadsText.text 		= "在此應用程序中刪除廣告?";
			noadsText.font = (Resources.GetBuiltinResource(typeof(Font), "Arial.ttf")) as Font;		
			noadsPromoText.text = "在此應用程序中刪除廣告?";
			noadsPromoText.font = (Resources.GetBuiltinResource(typeof(Font), "Arial.ttf")) as Font;
			restoreText.text 	= "恢復報價";
			restoreText.font = (Resources.GetBuiltinResource(typeof(Font), "Arial.ttf")) as Font;
			restorePopupTitle 	= "恢復報價";
			restorePopupSucces 	= "成功";
			restoreFailed 		= "失敗";
			
			AskFacebookText.text = "Please share this app on Facebook";
			
			PuzzleQuestionText.text = "安装我们的谜题应用程序来创建一个拼图的着色页";
			PuzzleTitleText.text 	= "创造难题";
			
			break;
		default:

			PathToLocaleFile += "en";
			
			LanguageCode = "en";
			
			AskRateText.text	= "Do you like this app?";
			AskRateTextIndex.text = "Do you like this app?";
			AskRateTextWP = "Do you like this app? Please give us a rating.";
			AskRateTitleWP = string.Empty;
			// ShareTitle is not assigned in this branch, unlike every other language case.
			ShareMessage = "Like to draw too? Create your own: ";
			LoadingText.text = "Loading..";
			LoadingTextBackground.text = "Loading..";
			SavingText.text = "..Saving..";
			UpdateText.text = " We completely redesigned this app. Discover all the new features. Enjoy it!";
			PushText1 = "Do you want to finish your drawing?";
			PushTextNew = "We added new coloring pages. Enjoy Coloring!";	
			noadsText.text 		= "Remove ads in this app?";
			noadsPromoText.text = "Remove ads in this app?";
			restoreText.text 	= "Already bought: ";
			restorePopupTitle 	= "Restore Purchase";
			restorePopupSucces 	= "Success";
			restoreFailed 		= "Failed";
			
			AskFacebookText.text = "Please share this app on Facebook";
			
			PuzzleQuestionText.text = "Install our puzzle app to create a puzzle of your coloring page?";
			PuzzleTitleText.text 	= "Create Jigsaw Puzzle";
			
			break;
		
		}

		


		// Loads every asset at that Resources path. If the path holds nothing, the array is empty
		// and the loops below do nothing.
		localizedSprites = Resources.LoadAll(PathToLocaleFile);

		// Runs once per loaded object, so the button scan below costs about the number of assets
		// times the length of buttons.
		foreach(Object o in localizedSprites)
		{
			// The exact type comparison skips anything that is not a Sprite, such as textures in
			// the same folder, and would also skip a subclass of Sprite.
			if(o.GetType() == typeof(Sprite))
			{
				Sprite s = o as Sprite;

				// Matching is by exact, case-sensitive name: a sprite named like a button's
				// GameObject replaces that Image's sprite. Buttons with no matching sprite keep
				// their scene sprite, and if two sprites share a name, the later one in load order
				// wins.
				foreach(Image i in buttons)
				{
					// Empty slots are skipped, so the array may hold fewer assigned Images than
					// its length.
					if(i != null)
					{
					if(i.gameObject.name == s.name)
						{
							i.sprite = s;
						}
					}
				}
			}
		}	
		}
		
		// Reached only outside the simple theme, because that branch returns before here.
		// GetOtherAppPromoText under the simple theme returns fixed English text and never reads
		// the table.
		LoadOtherAppTitles();
	}


	/// <summary>
	/// Prefixes the caller's price string unchanged, with no currency formatting here. For example,
	/// German with "€1,99" gives "Preis: €1,99"; Chinese uses no colon. Both price labels must be
	/// assigned.
	/// </summary>
	public void setLocalizedPrice(string price)
	{
		switch (Application.systemLanguage)
		{
		case SystemLanguage.Dutch:
			priceText.text = "Prijs: " + price;			
			break;
		case SystemLanguage.German:
			priceText.text = "Preis: " + price;	
			break;
		case SystemLanguage.French:
			priceText.text = "Prix: " + price;	
			break;
		case SystemLanguage.Portuguese:
			priceText.text = "Preco: " + price;	
			break;
		case SystemLanguage.Spanish:
			priceText.text = "Precio: " + price;	
			break;
		case SystemLanguage.Italian:
			priceText.text = "Prezzo: " + price;	
			break;
		case SystemLanguage.Russian:
			priceText.text = "Цена: " + price;
			break;
		case SystemLanguage.Chinese:
			priceText.text = "價格 " + price;
			break;
		default:
			priceText.text = "Price: " + price;	
			break;
		}
		
		// The promo label always shows exactly the same text as the main price label.
		pricePromoText.text = priceText.text;
	}
	


	//Texts and formatting for promotion of the other apps in this engine.
	//We could simple translate the whole app titles, but user could think
	//it's a different app.
	private static Dictionary<string, string> OtherAppTitles = new Dictionary<string, string>();
	/// <summary>
	/// Both parts are static, so the last LoadOtherAppTitles call decides them for every caller. A
	/// language either uses a prefix and suffix around the title, or an empty prefix with the title
	/// carrying its own trailing colon or dash.
	/// </summary>
	private static string firstPartOffPromoText;
	private static string lastPartOffPromoText;
	/// <summary>
	/// Keys are package identifiers and values are the localized subject words that
	/// GetOtherAppPromoText inserts.
	/// </summary>
	private void LoadOtherAppTitles()
	{
		// Clearing first matters because Dictionary.Add throws on a duplicate key, and the table
		// is static, so a second Awake, for example after a scene reload, would otherwise fail on
		// the first Add.
		OtherAppTitles.Clear();
		switch (Application.systemLanguage)
		{
		case SystemLanguage.Dutch:
			
			//Belgium/Netherlands
			firstPartOffPromoText = "Onze gratis";
			lastPartOffPromoText = "kleurplaten app.";
			
			// Each language table lists its own set of keys. Spanish, French and Italian leave out
			// the girls packages, and Russian and Chinese also leave out the mandala ones; a
			// missing key falls to the generic line in GetOtherAppPromoText.
			OtherAppTitles.Add("com.coloring.horse", "paarden");
			OtherAppTitles.Add("com.color.cars", "auto");
			OtherAppTitles.Add("com.coloring.kids", "kinder");
			OtherAppTitles.Add("com.coloring.girls", "meiden");
			OtherAppTitles.Add("com.coloring.girlsfree", "meiden");
			OtherAppTitles.Add("com.kids.club", "dieren");
			OtherAppTitles.Add("com.coloring.dinosaur", "Dino");
			OtherAppTitles.Add("com.coloring.fishdolphins", "dolfijnen");
			OtherAppTitles.Add("com.coloring.football", "voetbal");
			OtherAppTitles.Add("com.coloring.halloween", "Halloween");
			OtherAppTitles.Add("com.coloring.mermaids", "zeemeerminnen");
			OtherAppTitles.Add("com.coloring.planes", "vliegtuigen");
			OtherAppTitles.Add("com.princess.coloring", "prinsessen");
			OtherAppTitles.Add("com.coloring.trains", "treinen");
			OtherAppTitles.Add("com.coloring.love", "Valentijn");
			OtherAppTitles.Add("com.colortime.mandala", "Mandala");
			OtherAppTitles.Add("com.colortime.animalmandala", "Dieren Mandala");
			OtherAppTitles.Add("com.colortime.flowermandala", "Bloemen Mandala");
			break;


		// German keeps the same prefix, title, suffix pattern as Dutch, with the subject word
		// between "Unseren freien" and "zeichen app.".
		case SystemLanguage.German:
			//Austria/Germany
			firstPartOffPromoText = "Unseren freien";
			lastPartOffPromoText = "zeichen app.";
			OtherAppTitles.Add("com.coloring.horse", "Pferde");
			OtherAppTitles.Add("com.color.cars", "Auto");
			OtherAppTitles.Add("com.kids.club", "Tieren");
			OtherAppTitles.Add("com.coloring.kids", "Kinder");
			OtherAppTitles.Add("com.coloring.girls", "Mädchen");
			OtherAppTitles.Add("com.coloring.girlsfree", "Mädchen");
			OtherAppTitles.Add("com.coloring.dinosaur", "Dino");
			OtherAppTitles.Add("com.coloring.fishdolphins", "Delfine");
			OtherAppTitles.Add("com.coloring.football", "Fußball");
			OtherAppTitles.Add("com.coloring.halloween", "Halloween");
			OtherAppTitles.Add("com.coloring.mermaids", "Meerjungfrauen");
			OtherAppTitles.Add("com.coloring.planes", "Flugzeuge");
			OtherAppTitles.Add("com.princess.coloring", "Prinzessin");
			OtherAppTitles.Add("com.coloring.trains", "Züge");
			OtherAppTitles.Add("com.coloring.love", "Liebe");
			OtherAppTitles.Add("com.colortime.mandala", "Mandala");
			OtherAppTitles.Add("com.colortime.animalmandala", "Tiere Mandala");
			OtherAppTitles.Add("com.colortime.flowermandala", "Blumen Mandala");
			break;


		case SystemLanguage.Portuguese:
			//Brazil/Portugal..
			firstPartOffPromoText = "Nosso";
			lastPartOffPromoText = "livro de colorir livre.";
			OtherAppTitles.Add("com.coloring.horse", "Cavalos");
			OtherAppTitles.Add("com.color.cars", "Carros");
			OtherAppTitles.Add("com.kids.club", "Animais");
			OtherAppTitles.Add("com.coloring.girls", "meninas");
			OtherAppTitles.Add("com.coloring.girlsfree", "meninas");
			OtherAppTitles.Add("com.coloring.dinosaur", "Dinossauro");
			OtherAppTitles.Add("com.coloring.fishdolphins", "Golfinhos");
			OtherAppTitles.Add("com.coloring.football", "Futebol");
			OtherAppTitles.Add("com.coloring.halloween", "Halloween");
			OtherAppTitles.Add("com.coloring.mermaids", "Sereias");
			OtherAppTitles.Add("com.coloring.planes", "Aviões");
			OtherAppTitles.Add("com.princess.coloring", "Princesa");
			OtherAppTitles.Add("com.coloring.trains", "Trens");
			OtherAppTitles.Add("com.coloring.love", "Namorados");
			OtherAppTitles.Add("com.colortime.mandala", "Mandala");
			OtherAppTitles.Add("com.colortime.animalmandala", "Animais Mandala");
			OtherAppTitles.Add("com.colortime.flowermandala", "Floral Mandala");
			break;

			
		// With the empty prefix, GetOtherAppPromoText joins only title and suffix, so
		// com.coloring.horse gives "Caballos: Nuestra app para colorear gratis.".
		case SystemLanguage.Spanish:
			//Spain
			firstPartOffPromoText = string.Empty;
			lastPartOffPromoText = "Nuestra app para colorear gratis.";
			OtherAppTitles.Add("com.coloring.horse", "Caballos:");
			OtherAppTitles.Add("com.color.cars", "Carros:");
			OtherAppTitles.Add("com.kids.club", "Animales:");
			OtherAppTitles.Add("com.coloring.dinosaur", "Dinosaurios:");
			OtherAppTitles.Add("com.coloring.fishdolphins", "Delfines:");
			OtherAppTitles.Add("com.coloring.football", "Fútbol:");
			OtherAppTitles.Add("com.coloring.halloween", "Halloween:");
			OtherAppTitles.Add("com.coloring.mermaids", "Sirenas:");
			OtherAppTitles.Add("com.coloring.planes", "Aviones:");
			OtherAppTitles.Add("com.princess.coloring", "Princesa:");
			OtherAppTitles.Add("com.coloring.trains", "Trenes:");
			OtherAppTitles.Add("com.coloring.love", "Valentín:");
			OtherAppTitles.Add("com.colortime.mandala", "Mandala:");
			OtherAppTitles.Add("com.colortime.animalmandala", "Animales Mandala:");
			OtherAppTitles.Add("com.colortime.flowermandala", "Flores Mandala:");
			break;

		case SystemLanguage.French:
			//France
			firstPartOffPromoText = string.Empty;
			lastPartOffPromoText = "Notre jeu de coloriage gratuit.";
			OtherAppTitles.Add("com.coloring.horse", "Chevaux:");
			OtherAppTitles.Add("com.color.cars", "Voitures:");
			OtherAppTitles.Add("com.kids.club", "Animaux:");
			OtherAppTitles.Add("com.coloring.dinosaur", "Dinosaures:");
			OtherAppTitles.Add("com.coloring.fishdolphins", "Dauphins:");
			OtherAppTitles.Add("com.coloring.football", "Football:");
			OtherAppTitles.Add("com.coloring.halloween", "Halloween:");
			OtherAppTitles.Add("com.coloring.mermaids", "Sirènes:");
			OtherAppTitles.Add("com.coloring.planes", "Avions:");
			OtherAppTitles.Add("com.princess.coloring", "Princesse:");
			OtherAppTitles.Add("com.coloring.trains", "Trains:");
			OtherAppTitles.Add("com.coloring.love", "Valentin:");
			OtherAppTitles.Add("com.colortime.mandala", "Mandala:");
			OtherAppTitles.Add("com.colortime.animalmandala", "Animaux Mandala:");
			OtherAppTitles.Add("com.colortime.flowermandala", "Fleurs Mandala:");
			break;

		case SystemLanguage.Italian:
			//Italy
			firstPartOffPromoText = string.Empty;
			lastPartOffPromoText = "Nostro gioco da colorare gratis.";
			OtherAppTitles.Add("com.coloring.horse", "Cavalli:");
			OtherAppTitles.Add("com.color.cars", "Automobili:");
			OtherAppTitles.Add("com.kids.club", "Animali:");
			OtherAppTitles.Add("com.coloring.dinosaur", "Dinosauri:");
			OtherAppTitles.Add("com.coloring.fishdolphins", "Delfini:");
			OtherAppTitles.Add("com.coloring.football", "Calcio:");
			OtherAppTitles.Add("com.coloring.halloween", "Halloween:");
			OtherAppTitles.Add("com.coloring.mermaids", "Sirene:");
			OtherAppTitles.Add("com.coloring.planes", "Aeroplani:");
			OtherAppTitles.Add("com.princess.coloring", "Principessa:");
			OtherAppTitles.Add("com.coloring.trains", "Treni:");
			OtherAppTitles.Add("com.coloring.love", "Amore:");
			// This value ends with a trailing space, so the joined text for this package has two
			// spaces before the suffix.
			OtherAppTitles.Add("com.colortime.mandala", "Mandala: ");
			OtherAppTitles.Add("com.colortime.animalmandala", "Animali Mandala:");
			OtherAppTitles.Add("com.colortime.flowermandala", "Fiori Mandala:");
			break;

		case SystemLanguage.Russian:
			
			firstPartOffPromoText = string.Empty;
			lastPartOffPromoText = "Наш бесплатный окраска приложение.";
			OtherAppTitles.Add("com.coloring.horse", "Лошади: ");
			OtherAppTitles.Add("com.color.cars", "автомобилей: ");
			OtherAppTitles.Add("com.kids.club", "животные:");
			OtherAppTitles.Add("com.coloring.dinosaur", "Динозавры:");
			OtherAppTitles.Add("com.coloring.fishdolphins", "дельфины:");
			OtherAppTitles.Add("com.coloring.football", "футбол:");
			OtherAppTitles.Add("com.coloring.halloween", "Хэллоуин:");
			OtherAppTitles.Add("com.coloring.mermaids", "Русалки:");
			OtherAppTitles.Add("com.coloring.planes", "Самолеты:");
			OtherAppTitles.Add("com.princess.coloring", "Принцессы:");
			OtherAppTitles.Add("com.coloring.trains", "Поезда:");
			OtherAppTitles.Add("com.coloring.love", "Люблю:");
			break;

		case SystemLanguage.Chinese:
			
			firstPartOffPromoText = string.Empty;
			lastPartOffPromoText = "我们的免费着色应用程序。";
			// Chinese titles mostly end with " -" rather than a colon, producing lines such as "马
			// - 我们的免费着色应用程序。".
			OtherAppTitles.Add("com.coloring.horse", "马 -");
			OtherAppTitles.Add("com.color.cars", "汽车 -");
			OtherAppTitles.Add("com.kids.club", "动物:");
			OtherAppTitles.Add("com.coloring.dinosaur", "恐龙 -");
			OtherAppTitles.Add("com.coloring.fishdolphins", "海豚 -");
			OtherAppTitles.Add("com.coloring.football", "足球 -");
			OtherAppTitles.Add("com.coloring.halloween", "万圣节 -:");
			OtherAppTitles.Add("com.coloring.mermaids", "美人鱼 -");
			OtherAppTitles.Add("com.coloring.planes", "飞机 -");
			OtherAppTitles.Add("com.princess.coloring", "公主 -");
			OtherAppTitles.Add("com.coloring.trains", "火车 -");
			OtherAppTitles.Add("com.coloring.love", "喜欢 -");
			break;

		default:
			//English and Rest
			firstPartOffPromoText = "Our free";
			lastPartOffPromoText = "coloring game.";
			OtherAppTitles.Add("com.coloring.horse", "horses");
			OtherAppTitles.Add("com.color.cars", "cars");
			OtherAppTitles.Add("com.coloring.girls", "girls");
			OtherAppTitles.Add("com.coloring.girlsfree", "girls");
			OtherAppTitles.Add("com.kids.club", "animal");
			OtherAppTitles.Add("com.coloring.dinosaur", "dinosaur");
			OtherAppTitles.Add("com.coloring.fishdolphins", "dolphin");
			OtherAppTitles.Add("com.coloring.football", "soccer");
			OtherAppTitles.Add("com.coloring.halloween", "halloween");
			OtherAppTitles.Add("com.coloring.mermaids", "mermaids");
			OtherAppTitles.Add("com.coloring.planes", "planes");
			OtherAppTitles.Add("com.princess.coloring", "princess");
			OtherAppTitles.Add("com.coloring.trains", "trains");
			OtherAppTitles.Add("com.coloring.love", "Valentines");
			OtherAppTitles.Add("com.colortime.mandala", "Mandala");
			OtherAppTitles.Add("com.colortime.animalmandala", "Animal Mandala:");
			OtherAppTitles.Add("com.colortime.flowermandala", "Flower Mandala:");
			break;


		}
	}

	/// <summary>
	/// Gets the other app promo text.
	/// </summary>
	/// <returns>The other app promo text.</returns>
	/// <param name="packageName">Package name.</param>
	public static string GetOtherAppPromoText(string packageName)
	{

		//Quick and lazy hack
		if(packageName.Contains("puzzletime"))
		{
			// Reached when packageName contains "puzzletime" anywhere; string.Contains is an
			// ordinal, case-sensitive match, and a null packageName would throw on that call. This
			// check comes before the table lookup, so such packages never use OtherAppTitles.
			if(SettingsTheme.IsSimpleTheme)
			{
				return "Want to relax? Try our Jigsaw Puzzle app!";
			}

			// Russian and Chinese have no case here and get the English default line.
			switch(Application.systemLanguage)
			{
					
			case SystemLanguage.Dutch:
				return "Probeer onze legpuzzel app!";
			case SystemLanguage.German:
				return "Versuche unsere neue Puzzle App!";
			case SystemLanguage.Spanish:
				return "Prueba nuestra nueva app de rompecabezas!";
			case SystemLanguage.Portuguese:
				return "Experimente o nosso novo app de quebra-cabeça!";
			case SystemLanguage.French:
				return "Essayez notre nouvelle app de puzzle!";
			case SystemLanguage.Italian:
				return "Prova il nostro nuovo puzzle app!";
			default:
				return "Want to relax? Try our new Jigsaw Puzzle app!";
				
			}
		}

		// Under the simple theme every non-puzzle package gets this one fixed line, and the title
		// table, which is not loaded in that theme, is never read.
		if(SettingsTheme.IsSimpleTheme)
		{
			return "Love Coloring? Try this:";
		}

		//if this is a title that contains our appnames we put a promo-text in front
		if(OtherAppTitles.ContainsKey(packageName))
		{
		
			// Ordinal comparison with the empty string. Example: French with com.coloring.planes
			// gives "Avions: Notre jeu de coloriage gratuit.".
			if(firstPartOffPromoText == string.Empty)
			{
				return OtherAppTitles[packageName] + " " + lastPartOffPromoText;	
			}
			
			// Example: Dutch with com.coloring.horse gives "Onze gratis paarden kleurplaten app.".
			return firstPartOffPromoText + " " + OtherAppTitles[packageName] + " " + lastPartOffPromoText;
		}
		else
		{
			// Unknown package: the prefix gets a separating space only when it is non-empty.
			// English gives "Our free coloring game."; Spanish gives just the suffix sentence.
			string firstPart = firstPartOffPromoText;
		
			if(firstPart != string.Empty)
			{
				firstPart = firstPart + " ";
			}
		
			return firstPart + lastPartOffPromoText;
		}
	}

	#region Texts & Sprites
	/// <summary>
	/// The 29-slot initializer applies only when nothing is serialized; the inspector's array
	/// replaces it. Each entry is matched to a sprite by its GameObject name in Awake.
	/// </summary>
	public Image[]  buttons = new Image[29];
	/// <summary>
	/// Rating prompt labels. Both receive the same localized question, but only AskRateText gets
	/// the Arial font in the Russian and Chinese cases.
	/// </summary>
	public Text		AskRateText;
	public Text		AskRateTextIndex;
	/// <summary>
	/// Loading labels: both always receive identical text.
	/// </summary>
	public Text 	LoadingText;
	public Text 	LoadingTextBackground;
	public Text 	SavingText;
	public Text 	UpdateText;	
	/// <summary>
	/// The no-ads labels receive identical text; noadsPromoText mirrors noadsText the way
	/// pricePromoText mirrors priceText.
	/// </summary>
	public Text 	noadsText;
	public Text 	noadsPromoText;
	public Text 	restoreText;
	/// <summary>
	/// Written only by setLocalizedPrice, not by Awake.
	/// </summary>
	public Text 	priceText;
	public Text 	pricePromoText;
	public Text 	AskFacebookText;
	public Text 	PuzzleTitleText;
	public Text 	PuzzleQuestionText;
	/// <summary>
	/// Static strings written by Awake and read without an instance. They are shared, so the last
	/// Awake to run decides their values.
	/// </summary>
	public static string PushText1;
	public static string PushTextNew;
	/// <summary>
	/// The three restore strings are set in every language case of Awake, but not under the simple
	/// theme.
	/// </summary>
	public static string restorePopupTitle;
	public static string restorePopupSucces;
	public static string restoreFailed;
	/// <summary>
	/// Not assigned under the simple theme, because Awake returns before the language switch.
	/// </summary>
	public static string LanguageCode;
	public static string ShareTitle;
	public static string ShareMessage;
	/// <summary>
	/// Plain strings rather than Text labels, so whoever shows the rating prompt supplies its own
	/// UI.
	/// </summary>
	public static string AskRateTextWP;
	public static string AskRateTitleWP;
	/// <summary>
	/// Holds the full Resources path used for the sprite load, for example
	/// "Translate/translatesheet_en" for the default case. It is not assigned under the simple
	/// theme.
	/// </summary>
	public static string PathToLocaleFile;
	#endregion




}
