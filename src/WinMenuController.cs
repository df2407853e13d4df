using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The end dialog of a round: the level's number, won or lost, the stars, and the next-level button after a win.
/// </summary>
public class WinMenuController : MonoBehaviour {

    public Text titleText;
    public Text levelText;
    public GameObject[] stars;
    public GameObject nextBtn;

    public void Show(bool win, int starsCount, int levelNumber)
    {
        gameObject.SetActive(true);
        titleText.text = Localizator.s(win ? "win" : "lose");
        levelText.text = Localizator.s("level") + " " + levelNumber;
        for (int i = 0; i < stars.Length; i++)
        {
            stars[i].SetActive(i < starsCount);
        }
        nextBtn.SetActive(win);
    }
}
