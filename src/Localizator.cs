using System.Collections.Generic;

/// <summary>
/// The game's texts by key, English only.
/// </summary>
public class Localizator {

    static Dictionary<string, string> texts = new Dictionary<string, string>
    {
        { "wait", "Wait" },
        { "go", "Go!" },
        { "hintLook", "Look where the treats are" },
        { "hintSnack", "Tap to lead the cat to every treat" },
        { "hintBeware", "Beware of the trap" },
        { "hintBeware2", "Walk around the trap" },
        { "hintBeware3", "Careful, the trap is near!" },
        { "level", "Level" },
        { "win", "Well done!" },
        { "lose", "Try again" }
    };

    public static string s(string key)
    {
        return texts[key];
    }
}
