using UnityEngine;

/// <summary>
/// Shows footprints along the cat's path, a copy of footTpl every stepLength units.
/// </summary>
public class FootController : MonoBehaviour {

    public GameObject footTpl;
    public float stepLength = 0.4f;
    System.Collections.Generic.List<GameObject> foots = new System.Collections.Generic.List<GameObject>();

    public void MakeFoots(System.Collections.Generic.List<Vector3> points)
    {
        // The new footprints replace the previous ones, so an empty path shows none.
        Clear();
        for (int i = 1; i < points.Count; i++)
        {
            Vector3 d = points[i] - points[i - 1];
            for (float s = stepLength; s <= d.magnitude; s += stepLength)
            {
                GameObject foot = (GameObject)Instantiate(footTpl);
                foot.transform.position = points[i - 1] + d * (s / d.magnitude);
                foots.Add(foot);
            }
        }
    }

    public void Clear()
    {
        foreach (GameObject foot in foots)
        {
            Destroy(foot);
        }
        foots.Clear();
    }
}
