namespace Plugin.Sdk.Wpf.Dialogs.Diagnostics.Models;

/// <summary>
/// One diagnostic check's result as the diagnostics dialog lists it.
/// </summary>
public class DiagnosticItem
{
    public string Name { get; set; } = "";
    public bool IsSuccess { get; set; }
    public string Message { get; set; } = "";
}
