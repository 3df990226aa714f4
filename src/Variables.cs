/// <summary>
/// The game's shared values, kept across scenes and saved through SavedVariables. The two floats
/// are the settings sliders' aim values.
/// </summary>
public class Variables
{
    public static int playerMoney;
    public static int playerMoneyGained;
    public static int totalHealthPacks;
    public static int totalGernades;
    public static float SensitivityValue;
    public static float SmoothnessValue;
}
