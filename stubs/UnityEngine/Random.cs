// Stand-in for Unity's Random: only the type, which src/Utils.cs names in a using alias; no member is called.
namespace UnityEngine
{
    public static class Random
    {
    }
}
