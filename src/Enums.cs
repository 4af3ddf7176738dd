/// <summary>
/// Declares a class that has no fields, properties or methods.
/// </summary>
public class Enums
{
}
