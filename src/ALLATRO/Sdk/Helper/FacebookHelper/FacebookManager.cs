using ALLATRO.Sdk.Helper.FacebookHelper;
using UnityEngine;

namespace ALLATRO.Sdk.Helper.FacebookHelper
{
    /// <summary>
    /// Adds nothing to FbController.
    /// </summary>
    public class FacebookManager : FbController
    {

    }
}
