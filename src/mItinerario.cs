/// <summary>
/// Legacy itinerary: a named list of content ids and how many of them are unlocked.
/// </summary>
[System.Serializable]
public class mItinerario
{
    public string name;
    public string filename;
    public string description;
    public string icon;
    public string[] contentsList = new string[0];
    public int unlockedProgress;
}
