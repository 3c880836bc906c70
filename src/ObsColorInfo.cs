/*
 * Holds an inspector-set color list for other scripts to read.
 */
using UnityEngine;

public class ObsColorInfo : MonoBehaviour
{
    public Color[] obsColors;
}
