/*
 * Declares an empty component with no fields or per-frame behavior.
 */
using UnityEngine;

public class Shooting : MonoBehaviour
{
}
