/*
 * Empty MonoBehaviour with no fields or behaviour of its own.
 */
using UnityEngine;

namespace Map
{
    public class SkyDomeController : MonoBehaviour
    {
    }
}
