/*
 * Exposes one integer, set in the Inspector, as a read-only value.
 */
using UnityEngine;

public class ValueComponent : MonoBehaviour
{
    [SerializeField] private int value;
    public int Value => value;
}
