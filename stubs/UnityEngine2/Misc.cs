// Stand-in for the Unity engine (UnityEngine): input (nothing pressed unless the host sets it) and SystemLanguage.
namespace UnityEngine
{
    public static class Input
    {
        // Pointer position in screen pixels; the host may set it (stand-in only).
        public static Vector3 mousePosition { get; set; }
    }

    public enum SystemLanguage
    {
        Chinese = 6,
        English = 10,
        Indonesian = 20,
        Japanese = 22,
        Korean = 23,
        Portuguese = 28,
        Spanish = 34,
        Thai = 36,
        Vietnamese = 39,
        Unknown = 42,
    }
}
