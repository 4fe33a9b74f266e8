// Stand-in for the Pattern namespace (imported by src, nothing used): a dummy type so the namespace exists.
namespace Pattern
{
    public static class PatternMarker
    {
    }
}
