/*
 * Passed with a Screen to IDialogService Show and ShowDialog overloads; None is zero and is the
 * default.
 */
namespace Plugin.Sdk.Wpf.Enums;

public enum ProcessAttachingType
{
    None,
    ToIikoFront
}
