/*
 * A MonoBehaviour exposing LifeSend, whose body does no work.
 */
using UnityEngine;

namespace ALLATRO.Sdk.Helper.FacebookHelper
{
    public class FbLifeSend : MonoBehaviour
    {
        public void LifeSend()
        {

        }
    }
}
