/// <summary>
/// Collects the string keys for localized texts plus a language id key, so every lookup uses the
/// same spelling.
/// </summary>
public class LString {
    public static string LANG_ID = "lang_id";
    public static string LEVEL_X = "Level_x";
    public static string TAPPLAY = "TapPlay";
    public static string BUYCAR = "BuyCar";
    public static string INFO = "Info";
    public static string ABOUT = "About";
    public static string CRASHED = "Crashed";
    public static string INSTRUCTIONS = "Instructions";
    public static string INSTRTITLE = "InstrTitle";
    public static string ABOUTTITLE = "AboutTitle";
}
