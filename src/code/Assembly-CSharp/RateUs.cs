/*
 * An empty MonoBehaviour with no fields or messages, so attaching it does nothing.
 */
using UnityEngine;

public class RateUs : MonoBehaviour
{
}
