/*
 * Stores one public integer offset, set in the Inspector or from code.
 */
using UnityEngine;

public class CanvasSortOffset : MonoBehaviour
{
    public int     offset;
}
