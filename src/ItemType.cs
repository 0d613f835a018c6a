public enum ItemType
{
}
