/*
 * Editor-created asset holding booster counts and prices as arrays, plus two single sale prices.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "Booster", menuName = "Master Chief/Booster", order = 6)]
public class BoosterConfig : ScriptableObject 
{
    public int[] countBooster;
    public int[] priceBooster;
    public int priceBoosterSale15;
    public int priceBoosterSale10;
}
