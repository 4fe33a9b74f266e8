/*
 * Holds an AdManager reference and has no behaviour.
 */
namespace ALLATRO.Sdk.Services.Ads
{
    using UnityEngine;
    public class VungleController : MonoBehaviour
    {
        public AdManager adsManager;
    }
}
