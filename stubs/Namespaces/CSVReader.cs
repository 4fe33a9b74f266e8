// Stand-in for the S0011.CSVSystem namespace (imported by src, nothing used): a dummy type so the namespace exists.
namespace S0011.CSVSystem
{
    public static class CSVReader
    {
    }
}
