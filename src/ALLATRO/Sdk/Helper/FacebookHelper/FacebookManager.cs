/*
 * Exposes FbController's behaviour under this class name and adds no members of its own.
 */
namespace ALLATRO.Sdk.Helper.FacebookHelper
{
    public class FacebookManager : FbController
    {

    }
}
