/*
 * Two-value enum; Handle is zero, so default(KeyDownEventHandle) is Handle.
 */
namespace Plugin.Sdk.Wpf.Enums;

public enum KeyDownEventHandle
{
    Handle,
    Ignore
}
