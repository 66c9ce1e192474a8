using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Legacy itinerary list. The itineraries and their icons come from the serialized lists (empty
/// by default; no itinerary data ships with this project).
/// </summary>
public class mItinerariManager : MonoBehaviour
{
    public static mItinerariManager current;

    [SerializeField] List<mItinerario> ListaItinerari = new List<mItinerario>();
    [SerializeField] List<Sprite> IconeItinerari = new List<Sprite>();

    void Awake()
    {
        current = this;
    }

    /// <summary>
    /// Counts, for each itinerary, the contents already unlocked.
    /// </summary>
    public void GenerateItinerariProgress()
    {
        foreach (mItinerario itn in ListaItinerari)
        {
            itn.unlockedProgress = 0;
            foreach (string contentID in itn.contentsList)
            {
                if (LockedContentManager.current.IsUnlockedContentItem(contentID)) itn.unlockedProgress++;
            }
        }
    }

    public IEnumerable<mItinerario> GetListaItinerari()
    {
        return ListaItinerari;
    }

    /// <summary>
    /// Null when no icon has that name.
    /// </summary>
    public Sprite GetIconByName(string iconName)
    {
        return IconeItinerari.Find(s => s != null && s.name == iconName);
    }

    /// <summary>
    /// Null when no itinerary has that file name.
    /// </summary>
    public mItinerario GetItinerario(string filename)
    {
        return ListaItinerari.Find(i => i.filename == filename);
    }
}
