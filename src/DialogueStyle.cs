public enum DialogueStyle
{
}
