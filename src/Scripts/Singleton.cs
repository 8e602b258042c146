using UnityEngine;

/// <summary>
/// De basis class van alle singletons. Wanneer je een object toevoegt aan de scene waarvan de classe overerft van dit basis script zal het meteen beschikbaar zijn.
/// De Instance measure is de gereferenceerde object en onderverdeelt in verschillende delen. Lees door om het te begrijpen.
/// </summary>
/// <typeparam name="T"></typeparam>
public class Singleton<T> : MonoBehaviour where T : MonoBehaviour {
    /// <summary>
    /// De instantie object van de singleton.
    /// </summary>
    private static T _instance;

    /// <summary>
    /// Lock object zodat niet twee aanroepen tegelijk een nieuwe instantie aanmaken.
    /// </summary>
    private static object _lock = new object();

    /// <summary>
    /// Simpele bool die checked als de applicatie afsluit. wat gebeurt als deze niet wordt afgesloten is dat er nieuwe objecten worden aangemaakt en gelijk weer worden aan afgesloten terwijl de quit status al is veranderd.
    /// </summary>
    static bool applicationIsQuitting = false;

    // ---------------------------------------------------
    /// <summary>
    /// Instance variable die complete class kan teruggeven als de Instancing is gedaan.
    /// </summary>
    public static T Instance
    {
        get
        {
            // Wanneer de applicatie afsluit wordt er geen nieuwe instantie meer aangemaakt.
            // De quit status wordt true wanneer OnApplicationQuit wordt aangeroepen.
            if (applicationIsQuitting)
            {
                // Returns null after quit, so callers must handle a null instance during shutdown.
                Debug.LogWarning("[Singleton] Instance '" + typeof(T).ToString() + "' is al verwijderd. Zal geen nieuwe aanmaken - return null.");
                return null;
            }
            // Lock de volgende code tot we bij het einde van het property aankomen.
            lock (_lock)
            {
                // Wanneer het instance field nog null is.
                if (_instance == null)
                {
                    // Zorgt voor het vinden van het object in de worled van unity.
                    _instance = (T)FindObjectOfType(typeof(T));

                    // Als het object meer dan 1 keer is gevonden wordt er een foutmelding getoont.
                    if (FindObjectsOfType(typeof(T)).Length > 1)
                    {
                        Debug.LogError("[Singleton] Instance '" + typeof(T) +
                                       "' staat meerdere keren in de scene, probeer de scene te heropenen of verwijder een instance.");
                        return _instance;
                    }

                    // Wanneer het instance nog steeds niet is gevonden zullen we het zelf aanmaken. Met de zelf gefabriceerde gameobject. 
                    if (_instance == null)
                    {
                        GameObject singleton = new GameObject();
                        _instance = singleton.AddComponent<T>();
                        singleton.name = "Manager " + typeof(T);

                        // Zorgt voor het niet verwijderen wanneer we in een andere scene komen.
                        DontDestroyOnLoad(singleton);
                    }
                }
                // Returns the instance.
                return _instance;
            }
        }
    }

    // ---------------------------------------------------
    /// <summary>
    /// Deze actie veranderd de quit status. 
    /// </summary>
    public void OnApplicationQuit()
    {
        // This flag is static per closed generic type, so it only stops creation for this T.
        applicationIsQuitting = true;
    }
}
