// Stand-in for the Energy Bar Toolkit's EnergyBarBase (base component of a progress bar).
using UnityEngine;

public abstract class EnergyBarBase : MonoBehaviour
{
}
