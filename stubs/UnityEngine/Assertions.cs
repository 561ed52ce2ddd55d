// Stand-in for UnityEngine.Assertions: Assert.
namespace UnityEngine.Assertions
{
    public static class Assert { }
}
