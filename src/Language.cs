/// <summary>
/// Two languages; without explicit values English is 0 and Hindi 1.
/// </summary>
public enum Language
{
    English,
    Hindi
}
