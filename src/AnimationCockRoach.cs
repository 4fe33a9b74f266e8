/*
 * Holds the Animator reference for the cockroach object, set in the Inspector.
 */
using UnityEngine;

public class AnimationCockRoach : MonoBehaviour
{
    public Animator animator = null;
}
