using UnityEngine;

namespace DralaTix.Misc
{
    /// <summary>
    /// Shows the field read-only in the inspector.
    /// </summary>
    public class DisabledAttribute : PropertyAttribute
    {
    }
}
