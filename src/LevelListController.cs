/*
 * Builds the scrollable grid of level buttons, ON_PAGE_W columns by ON_PAGE_H rows per page. It
 * runs at Start and again from GameController.openLevel, each time destroying the old icons and
 * recreating one per level. Unlocked levels get a click handler that starts the game and a sprite
 * for their best star count; locked ones get the closed sprite and a disabled button.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelListController : MonoBehaviour {

    public GameController game;
    public GameObject content;
    public GameObject view;
    public GameObject levIcon;
    public Sprite openedSprite,closedSprite,star1Sprite, star2Sprite, star3Sprite;
    public int ON_PAGE_W = 3;
    public int ON_PAGE_H = 4;

    void Start()
    {
        MakeScreen();
    }

    public void MakeScreen()
    {
        foreach (Transform child in content.transform)
        {
            GameObject.Destroy(child.gameObject);
        }

        Rect bg = view.GetComponent<RectTransform>().rect;
        float pageHeight = bg.height * 0.9f;

        float margintop = bg.height * 0.1f;

        // Content height is one page per ON_PAGE_H rows of ON_PAGE_W levels, a part row counting
        // whole. For example, 18 levels in 6 rows of 3 give 1.5 pages.
        float fullHeight = pageHeight * ((game.levelsInfo.Count() + ON_PAGE_W - 1) / ON_PAGE_W) / ON_PAGE_H;
        float fullWidth = Screen.width;

        float iconWidth = fullWidth / ON_PAGE_W;
        float iconHeight = pageHeight / ON_PAGE_H;
        // Content is enlarged only by the height beyond one page, which is the part that scrolls.
        content.GetComponent<RectTransform>().sizeDelta = new Vector2(fullWidth, fullHeight - pageHeight);
        content.GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, 0f);
        content.GetComponent<RectTransform>().offsetMax = new Vector3(0f, fullHeight - pageHeight);
        content.GetComponent<RectTransform>().offsetMin = new Vector3(0f, 0f);
        float dx = 0;
        float pageDx = 0;
        for (int i = 0; i < game.levelsInfo.Count(); i++)
        {
            GameObject levl = (GameObject)Instantiate(levIcon);
            levl.transform.SetParent(content.transform);
            levl.GetComponent<RectTransform>().sizeDelta = new Vector2(iconWidth * 1.05f, iconHeight * 1.05f);
            // Column i % ON_PAGE_W is centred in its cell, and row i / ON_PAGE_W steps down from
            // fullHeight plus the top margin; dx and pageDx stay 0. For example, with 3 columns,
            // index 4 sits at x = 1.5 icon widths, one icon height below the first row.
            levl.GetComponent<RectTransform>().anchoredPosition = new Vector2(iconWidth * (i % ON_PAGE_W) + iconWidth * 0.5f + dx, fullHeight - (int)(i - pageDx) / ON_PAGE_W * iconHeight + margintop);
            // Index i is unlocked when the stored count of opened levels is greater than i.
            if (game.openedLevel() > i)
            {
                // A per-iteration copy, so each listener starts its own level and not the final
                // loop value.
                int ii = i;
                levl.GetComponent<Button>().onClick.AddListener(
                    delegate {
                        onClick(ii);
                    }
                    );
                int st = game.openedLevelStatus(i);
                // Statuses 0 to 3 pick a sprite; any other value keeps the prefab's sprite.
                switch(st)
                {
                    case 0: levl.GetComponent<Image>().sprite = openedSprite; break;
                    case 1:  levl.GetComponent<Image>().sprite = star1Sprite; break;
                    case 2: levl.GetComponent<Image>().sprite = star2Sprite; break;
                    case 3: levl.GetComponent<Image>().sprite = star3Sprite; break;
                }
                levl.transform.GetChild(0).GetComponent<Text>().text = ((i+1)).ToString();
            }
            else
            {
                levl.GetComponent<Image>().sprite = closedSprite;
                levl.GetComponent<Button>().enabled = false;
                levl.transform.GetChild(0).GetComponent<Text>().text = string.Empty;
            }
            levl.SetActive(true);
        }
        // Scrolls back to the top of the list.
        GetComponent<ScrollRect>().normalizedPosition = new Vector2(0, 1);
    }

    public void onClick(int level)
    {
        game.StartGame(level);
    }
}
