public enum CharacterExpression
{
}
