//The parts a search string is built from
public enum StringBuilderButtonType
{
    None,
    SearchTerm,
    And,
    Or
}
