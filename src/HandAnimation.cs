/*
 * Starts the hand hint's swipe-down, swipe-left or touch animation by setting a boolean Animator
 * parameter; no method here sets one back to false.
 */
using UnityEngine;

public class HandAnimation : MonoBehaviour
{
    [SerializeField] private Animator ani;
    public void SetAniSwipeDown()
    {
        ani.SetBool("isDown",true);
    }

    public void SetAniSwipeLeft()
    {
        ani.SetBool("isLeft", true);

    }

    public void SetAniTouch()
    {
        ani.SetBool("isTouch", true);
    }
}
