/// <summary>
/// The PlayerPrefs keys that the menu, the garage and the gameplay scene share.
/// </summary>
public static class ConstantIdentifiers
{
    public const string Selected_Vehicle = "SelectedVehicle";
    public const string Selected_Partner = "SelectedPartner";
    // GameplayManager reads the chosen environment under this key to pick its level.
    public const string Selected_Enviroment = "SelectedLevel";
    public const string Graphics_Quality_Pref = "GraphicsQuality";
    public const string Auto_Graphics_Quality_Pref = "AutoGraphicsQuality";
}
