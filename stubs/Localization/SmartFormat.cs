// Stand-in for UnityEngine.Localization.SmartFormat (.PersistentVariables, .Core.Parsing): the game names
// these namespaces in usings and calls nothing in them; one small type each keeps them present.
namespace UnityEngine.Localization.SmartFormat.PersistentVariables
{
    /// <summary>A named text value a smart string can show.</summary>
    public class StringVariable
    {
        public string Value { get; set; }

        public override string ToString() { return Value; }
    }
}

namespace UnityEngine.Localization.SmartFormat.Core.Parsing
{
    /// <summary>A "{name}" placeholder found in a smart string.</summary>
    public class Placeholder
    {
        public Placeholder(string name) { Name = name; }

        public string Name { get; }

        public override string ToString() { return "{" + Name + "}"; }
    }
}
