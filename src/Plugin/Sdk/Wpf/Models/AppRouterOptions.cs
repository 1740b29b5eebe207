namespace Plugin.Sdk.Wpf.Models;

/// <summary>
/// Title and size of the window that Show and ShowDialog open for a view model.
/// </summary>
public class AppRouterOptions
{
    public string Title { get; set; } = "";
    public double Width { get; set; } = 800;
    public double Height { get; set; } = 600;
}
