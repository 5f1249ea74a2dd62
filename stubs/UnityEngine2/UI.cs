// Stand-in for the Unity engine (UnityEngine.UI, UnityEngine.EventSystems): src only imports these namespaces.
namespace UnityEngine.UI
{
    internal static class Namespace
    {
    }
}

namespace UnityEngine.EventSystems
{
    internal static class Namespace
    {
    }
}
