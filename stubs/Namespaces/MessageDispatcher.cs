// Stand-in for ootii's com.ootii.Messages namespace (imported by src, nothing used): a dummy type so the namespace exists.
namespace com.ootii.Messages
{
    public static class MessageDispatcher
    {
    }
}
