namespace Plugin.Sdk.Wpf.Enums;

/// <summary>
/// Тип отображения таймера
/// </summary>
public enum TimerPresenterType
{
    /// <summary>
    /// Timer is the default display because it is declared first.
    /// </summary>
    Timer,
    Circle
}
