using UnityEngine;

/// <summary>
/// One level in level coordinates: x from 0 to 10 across the floor, y from 0 to 16 up it.
/// </summary>
public class Level {

    public Vector3 start = new Vector3(5, 0);
    public Vector3[] bonuses;
    public Vector3[] traps;

    public Level(Vector3[] bonuses, params Vector3[] traps)
    {
        this.bonuses = bonuses;
        this.traps = traps;
    }

    public Vector3 GetStart()
    {
        // The cat stands at z -1, in front of the floor, like the path.
        return Levels.cc(start) + new Vector3(0, 0, -1);
    }
}

public class Levels {

    // Levels 1 and 2 are the tutorials: treats only, then a trap between the start and a treat.
    Level[] levels =
    {
        new Level(new[] { new Vector3(5, 6), new Vector3(5, 12) }),
        new Level(new[] { new Vector3(2, 6), new Vector3(5, 12) }, new Vector3(5, 6)),
        new Level(new[] { new Vector3(5, 5), new Vector3(5, 10), new Vector3(5, 15) }, new Vector3(2, 8), new Vector3(8, 8)),
        new Level(new[] { new Vector3(2, 8), new Vector3(8, 8) }, new Vector3(5, 8)),
        new Level(new[] { new Vector3(1, 4), new Vector3(9, 4), new Vector3(5, 14) }, new Vector3(5, 4), new Vector3(5, 9)),
        new Level(new[] { new Vector3(2, 12), new Vector3(8, 12) }, new Vector3(5, 6), new Vector3(5, 12), new Vector3(2, 4)),
        new Level(new[] { new Vector3(5, 8), new Vector3(5, 14) }, new Vector3(3, 4), new Vector3(7, 11)),
        new Level(new[] { new Vector3(2, 10), new Vector3(8, 10) }, new Vector3(5, 10), new Vector3(5, 5)),
        new Level(new[] { new Vector3(1, 8), new Vector3(9, 8) }, new Vector3(5, 8), new Vector3(5, 3)),
        new Level(new[] { new Vector3(3, 6), new Vector3(7, 12) }, new Vector3(7, 6), new Vector3(3, 12)),
        new Level(new[] { new Vector3(2, 10), new Vector3(8, 10), new Vector3(5, 15) }, new Vector3(5, 10), new Vector3(2, 4), new Vector3(8, 4)),
        new Level(new[] { new Vector3(1, 14), new Vector3(9, 14) }, new Vector3(5, 8), new Vector3(5, 14), new Vector3(1, 6), new Vector3(9, 6))
    };

    public int Count()
    {
        return levels.Length;
    }

    public bool HasLevel(int level)
    {
        return level >= 0 && level < levels.Length;
    }

    public Level GetLevel(int level)
    {
        return levels[level];
    }

    // Level coordinates to world coordinates: half a unit a step, with the floor's middle at the camera's.
    public static Vector3 cc(Vector3 p)
    {
        return new Vector3(p.x * 0.5f - 2.5f, p.y * 0.5f - 4f);
    }
}
