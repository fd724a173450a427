/*
 * Maps difficulty 0, 1 or 2 to a new table of curve count, node spacing and seconds. For example,
 * 1 gives 8 curves and 90 seconds, and any other index throws.
 */
using System.Collections.Generic;
using UnityEngine;

public class DifficultyDropdown : MonoBehaviour {
    public static Dictionary<string, float> DifficultyScale (int difficulty) {
        return new Dictionary<string, float> {
            { "curves", new float[] { 5, 8, 12 }[difficulty] },
            { "nodeSpacing", .25f },
            { "time", new float[] { 60, 90, 120 }[difficulty] }
        };
    }
}
