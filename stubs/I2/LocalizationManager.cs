// Stand-in for I2 Localization's I2.Loc namespace (imported by src, nothing used): a dummy type so the namespace exists.
namespace I2.Loc
{
    public static class LocalizationManager
    {
    }
}
