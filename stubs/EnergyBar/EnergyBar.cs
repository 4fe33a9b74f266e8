// Stand-in for the Energy Bar Toolkit's EnergyBar: a UI bar holding its current value (nothing is drawn).
using UnityEngine;

[RequireComponent(typeof(RectTransform))]
public class EnergyBar : EnergyBarBase
{
    public int valueCurrent;
}
