/*
 * An item placed on a level, whether bonus or hazard. It shows a night sprite during play and a
 * day sprite otherwise, and it reports a hit when a point lies within a circle whose radius is
 * half the larger side of its sprite bounds. PickUp turns off hit tests and plays the pickup
 * animation; PickUpEnd hides the object.
 */
using UnityEngine;

public class LevelItemController : MonoBehaviour {

    public int type;
    public float size;
    SpriteRenderer sr;
    public Sprite nightMode;
    public Sprite dayMode;
    bool isActive = true;

	void Start () {
        sr = this.gameObject.GetComponent<SpriteRenderer>();
        sr.sprite = nightMode;
        size = Mathf.Max(sr.bounds.size.x, sr.bounds.size.y) / 2f;
        sr.sortingOrder = 1;
	}

    public bool CheckPosition(Vector3 pos)
    {
        if (!isActive)
            return false;
        CheckSR();
        // The radius is computed here as well, in case a check runs before Start has set it.
        if (size == 0)
            size = Mathf.Max(sr.bounds.size.x, sr.bounds.size.y) / 2f;
        // Depth is copied from the item, so only the x and y distance counts.
        pos.z = this.transform.position.z;
        if(!this.gameObject.activeSelf)
            return false;
        return (pos - transform.position).magnitude < size;
    }

    public bool CheckPositionWide(Vector3 pos)
    {
        if (!isActive)
            return false;
        // The wide check doubles the hit radius, so it reaches the full larger side of the bounds.
        CheckSR();
        if (size == 0)
            size = Mathf.Max(sr.bounds.size.x, sr.bounds.size.y) / 2f;
        pos.z = this.transform.position.z;
        if (!this.gameObject.activeSelf || !isActive)
            return false;
        return (pos - transform.position).magnitude < size * 2;
    }

    public void PickUp()
    {
        this.isActive = false;
        CheckSR();
        sr.sprite = dayMode;
        // 1000 draws the picked-up sprite above other items but below a winning cat at 1001.
        sr.sortingOrder = 1000;
        this.GetComponent<Animator>().Play("BonusPickUp");
    }

    public void PickUpEnd()
    {
        CheckSR();
        sr.sortingOrder = 0;
        this.gameObject.SetActive(false);
        Debug.Log("end");
    }

    public void SetDayMode()
    {
        if (dayMode != null)
        {
            CheckSR();
            sr.sprite = dayMode;
        }
    }

    public void SetNightMode()
    {
        if (nightMode != null)
        {
            CheckSR();
            sr.sprite = nightMode;
        }
    }

    void CheckSR()
    {
        if (sr == null)
        {
            sr = this.gameObject.GetComponent<SpriteRenderer>();
        }
    }
}
