/*
 * Input formats; None is zero and is the default that IDialogService uses for presenterType.
 */
namespace Plugin.Sdk.Wpf.Enums;

public enum InputPresenterType
{
    None,
    PhoneNumber,
    PinCode,
    Date,
    Password
}
