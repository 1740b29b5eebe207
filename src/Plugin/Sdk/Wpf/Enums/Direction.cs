/*
 * Two-value enum; Y is zero, so default(Direction) is Y.
 */
namespace Plugin.Sdk.Wpf.Enums;

public enum Direction
{
    Y,
    X
}
