using UnityEngine;

/// <summary>
/// Shows the hints of the two tutorial levels until each level has been won once.
/// </summary>
public class TutorialController : MonoBehaviour {

    public TextFader hintText;
    // Where the trap of the second tutorial level stands.
    public Vector3 tut2pos;

    public void ShowHintLook()
    {
        ShowHint("isShowedHintSnack", "hintLook");
    }

    public void ShowHintSnack()
    {
        ShowHint("isShowedHintSnack", "hintSnack");
    }

    public void ShowHintBeware()
    {
        ShowHint("isShowedHintBeware", "hintBeware");
    }

    public void ShowHintBeware2()
    {
        ShowHint("isShowedHintBeware", "hintBeware2");
    }

    public void ShowHintBeware3()
    {
        ShowHint("isShowedHintBeware", "hintBeware3");
    }

    public void Clear()
    {
        hintText.gameObject.SetActive(false);
    }

    void ShowHint(string shownKey, string textKey)
    {
        // GameController.Win stores the flag once the tutorial level is won.
        if (PlayerPrefs.GetInt(shownKey, 0) == 0)
        {
            hintText.Fade(Localizator.s(textKey), 1f, 1f, 1f);
        }
    }
}
