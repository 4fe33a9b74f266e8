using UnityEngine;

namespace ALLATRO.Sdk.Helper.FacebookHelper
{
    public class FbLifeAsk : MonoBehaviour
    {

        // Use this for initialization
        void Start()
        {

        }

        // Update is called once per frame
        void Update()
        {

        }
    }
}
