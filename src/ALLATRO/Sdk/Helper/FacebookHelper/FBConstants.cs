/*
 * Declares the FBConstants class, which is empty and holds no members.
 */
namespace ALLATRO.Sdk.Helper.FacebookHelper
{
    public class FBConstants
    {
    }
}
