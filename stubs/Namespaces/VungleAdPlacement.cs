// Stand-in for the Vungle ads SDK namespace (imported by src, nothing used): a dummy type so the namespace exists.
namespace Vungle
{
    public class VungleAdPlacement
    {
    }
}
