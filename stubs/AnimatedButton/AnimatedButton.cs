// Stand-in for the AnimatedButton UI control: a Button (click and interactable as any Button; the press animation is not played).
using UnityEngine.UI;

public class AnimatedButton : Button
{
}
