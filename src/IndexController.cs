using UnityEngine;

/// <summary>
/// The index a button carries (shop tabs and rows, mission tabs, boss buttons, store bundles); the
/// handler that the button reaches reads it to know which one was pressed.
/// </summary>
public class IndexController : MonoBehaviour
{
    public int index;
}
