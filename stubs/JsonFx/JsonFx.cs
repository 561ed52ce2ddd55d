// Stand-in for the JsonFx JSON library (not served): MenuController imports its namespace and
// calls nothing from it.
namespace JsonFx.Json
{
    internal static class JsonFxNamespace
    {
    }
}
