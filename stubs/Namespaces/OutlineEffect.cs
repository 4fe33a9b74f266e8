// Stand-in for the outline effect asset's cakeslice namespace (imported by src, nothing used): a dummy type so the namespace exists.
namespace cakeslice
{
    public class OutlineEffect
    {
    }
}
