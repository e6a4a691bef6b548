// Stand-in for UnityEngine.Localization.SmartFormat (.PersistentVariables, .Core.Parsing): the game names
// these namespaces in usings and calls nothing in them, so each holds only a type's name.
namespace UnityEngine.Localization.SmartFormat.PersistentVariables
{
    /// <summary>
    /// Empty here; the package's StringVariable holds a string Value.
    /// </summary>
    public class StringVariable
    {
    }
}

namespace UnityEngine.Localization.SmartFormat.Core.Parsing
{
    public class Placeholder
    {
    }
}
