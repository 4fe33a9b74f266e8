using Facebook.Unity;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace ALLATRO.Sdk.Helper.FacebookHelper
{
    /// <summary>
    /// Holds no members.
    /// </summary>
    public class FBConstants
    {
    }
}
