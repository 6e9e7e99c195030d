/// <summary>
/// The base of the models that are saved to PlayerPrefs. It adds no members; each model brings
/// its own properties.
/// </summary>
public class SavePrefsData
{
}
