/*
 * Builds WPF windows in code for routed view models and for a set of modal message dialogs. View
 * models are resolved from the Autofac container and pushed onto a ReactiveUI router. A window
 * opened for a view model gets its own router, and its content switches to the view registered for
 * whichever view model is current. The built-in dialogs all go through ShowMessage, which returns
 * true only when the first button is pressed. The wait, keyboard and numpad dialogs add their own
 * content and result rules on top of that.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using System.Windows.Threading;
using Autofac;
using Plugin.Sdk.Wpf.Dialogs.Diagnostics.Models;
using Plugin.Sdk.Wpf.Enums;
using Plugin.Sdk.Wpf.Interfaces;
using Plugin.Sdk.Wpf.Models;
using ReactiveUI;
using Screen = System.Windows.Forms.Screen;

namespace Plugin.Sdk.Wpf.Services;

/// <summary>
/// Opens the plugin's routed view-model windows and the built-in dialogs.
/// </summary>
public class DialogService(IContainer container, string frontProcessName) : IDialogService
{
    public IContainer Container { get; } = container;

    /// <summary>
    /// The screen is added as a typed parameter, so a view-model constructor that takes an IScreen
    /// receives it along with the named parameters.
    /// </summary>
    public T Navigate<T>(IScreen screen, params NamedParameter[] parameters) where T : IRoutableViewModel =>
        Navigate(screen.Router, Container.Resolve<T>([.. parameters, TypedParameter.From(screen)]));

    /// <summary>
    /// No IScreen is supplied here, so the container must satisfy any such constructor parameter by
    /// itself.
    /// </summary>
    public T Navigate<T>(RoutingState router, params NamedParameter[] parameters) where T : IRoutableViewModel =>
        Navigate(router, Container.Resolve<T>(parameters));

    private static T Navigate<T>(RoutingState router, T viewModel) where T : IRoutableViewModel
    {
        // Execute returns a cold observable, so the Subscribe call is what starts the command;
        // without it the view model would never reach the router.
        router.Navigate.Execute(viewModel).Subscribe();
        return viewModel;
    }

    public T Show<T>(params NamedParameter[] parameters) where T : IRoutableViewModel =>
        Show<T>(new AppRouterOptions(), parameters);

    public T Show<T>(ProcessAttachingType attachingType, Screen screen, params NamedParameter[] parameters)
        where T : IRoutableViewModel => Show<T>(attachingType, screen, new AppRouterOptions(), parameters);

    public T Show<T>(AppRouterOptions options, params NamedParameter[] parameters) where T : IRoutableViewModel =>
        Show<T>(ProcessAttachingType.None, Screen.PrimaryScreen, options, parameters);

    public T Show<T>(ProcessAttachingType attachingType, Screen screen, AppRouterOptions options,
        params NamedParameter[] parameters) where T : IRoutableViewModel
    {
        // Show returns at once with the window open, while the ShowDialog overloads block until
        // the window closes.
        CreateWindow(attachingType, screen, options, parameters, out T viewModel).Show();
        return viewModel;
    }

    public void ShowDialog<T>(params NamedParameter[] parameters) where T : IRoutableViewModel =>
        ShowDialog<T>(new AppRouterOptions(), parameters);

    public void ShowDialog<T>(ProcessAttachingType attachingType, Screen screen, params NamedParameter[] parameters)
        where T : IRoutableViewModel => ShowDialog<T>(attachingType, screen, new AppRouterOptions(), parameters);

    public void ShowDialog<T>(AppRouterOptions options, NamedParameter[] parameters) where T : IRoutableViewModel =>
        ShowDialog<T>(ProcessAttachingType.None, Screen.PrimaryScreen, options, parameters);

    public void ShowDialog<T>(ProcessAttachingType attachingType, Screen screen, AppRouterOptions options,
        params NamedParameter[] parameters) where T : IRoutableViewModel =>
        CreateWindow(attachingType, screen, options, parameters, out T _).ShowDialog();

    private Window CreateWindow<T>(ProcessAttachingType attachingType, Screen screen, AppRouterOptions options,
        NamedParameter[] parameters, out T viewModel) where T : IRoutableViewModel
    {
        // The window opens at the top-left corner of the chosen screen's working area.
        var area = screen.WorkingArea;
        var window = new Window
        {
            Title = options.Title, Width = options.Width, Height = options.Height, Left = area.Left, Top = area.Top
        };
        // When attaching, the window's owner is the main window of the first process named
        // frontProcessName. If no such process is running, the owner is IntPtr.Zero.
        if (attachingType != ProcessAttachingType.None)
            new WindowInteropHelper(window).Owner =
                Process.GetProcessesByName(frontProcessName).FirstOrDefault()?.MainWindowHandle ?? IntPtr.Zero;
        // Each window gets a fresh router, so navigating inside one window leaves other windows'
        // routers untouched.
        var host = new HostScreen();
        viewModel = Navigate<T>(host, parameters);
        // For each non-null current view model, the container resolves IViewFor of its runtime
        // type and sets it as the window content, so later navigation within the window swaps the
        // view.
        host.Router.CurrentViewModel.WhereNotNull().Subscribe(current =>
        {
            var view = (IViewFor)Container.Resolve(typeof(IViewFor<>).MakeGenericType(current.GetType()));
            view.ViewModel = current;
            window.Content = view;
        });
        return window;
    }

    public void ShowNotification(string title, string description, string continueButtonText) =>
        ShowMessage(title, description, null, continueButtonText);

    public bool ShowYesNo(string title, string description, string yesButtonText, string noButtonText) =>
        ShowMessage(title, description, null, yesButtonText, noButtonText);

    /// <summary>
    /// diagnosticAction runs once, before the dialog is shown, and each item becomes one line. For
    /// example, a failed item named Disk with message Full gives "- Disk: Full".
    /// </summary>
    public void ShowDiagnostics(string title, string description, string continueButtonText,
        Func<IEnumerable<DiagnosticItem>> diagnosticAction) =>
        ShowMessage(title, description, new TextBlock
        {
            Text = string.Join("\n", diagnosticAction().Select(item =>
                $"{(item.IsSuccess ? "+" : "-")} {item.Name}: {item.Message}"))
        }, continueButtonText);

    public void ShowWait(string title, string description, string cancelButtonText, Func<bool> isComplete,
        Action onCancel, Action onComplete)
    {
        var progress = new ProgressBar { IsIndeterminate = true };
        var timer = new DispatcherTimer { Interval = TimeSpan.FromMilliseconds(300) };
        // Every 300 ms the timer checks isComplete and closes the dialog once it returns true.
        // GetWindow returns null until the progress bar is inside a shown window, hence the null
        // check.
        timer.Tick += (_, _) => { if (isComplete()) Window.GetWindow(progress)?.Close(); };
        timer.Start();
        // The only button is the first one, so pressing it returns true and counts as a cancel. A
        // close by the timer returns false, which counts as a cancel only if isComplete is still
        // false, for example when the user closed the window early.
        var cancelled = ShowMessage(title, description, progress, cancelButtonText) || !isComplete();
        timer.Stop();
        (cancelled ? onCancel : onComplete)();
    }

    /// <summary>
    /// Nine columns of 48-pixel keys, one key per character of the string, where ← acts as
    /// backspace.
    /// </summary>
    public string ShowKeyboard(string description, string? initString, int maxLength,
        InputPresenterType presenterType) => ShowInput(description, initString, maxLength, presenterType, 9,
        "1234567890ЁЙЦУКЕНГШЩЗХЪФЫВАПРОЛДЖЭЯЧСМИТЬБЮ ←".Select(char.ToString));

    /// <summary>
    /// A null side symbol becomes a disabled, empty key in the 3-by-4 grid above the final ← key.
    /// </summary>
    public string ShowNumpad(string description, string? initString, int maxLength, InputPresenterType presenterType,
        string? specSymLeft, string? specSymRight) => ShowInput(description, initString, maxLength, presenterType, 3,
        ["7", "8", "9", "4", "5", "6", "1", "2", "3", specSymLeft, "0", specSymRight, "←"]);

    private static string ShowInput(string description, string? initString, int maxLength,
        InputPresenterType presenterType, int columns, IEnumerable<string?> keys)
    {
        var text = initString ?? "";
        var display = new TextBlock { Text = Present(presenterType, text) };
        // Column count times the key size makes the WrapPanel wrap after that many keys; for the
        // numpad that is 3 × 48 = 144.
        var grid = new WrapPanel { Width = columns * 48 };
        foreach (var key in keys)
        {
            var button = new Button { Content = key, Width = 48, Height = 48, IsEnabled = key != null };
            // ← drops the last character of the captured text and does nothing when it is empty.
            // Any other key appends only while the length is below maxLength. The display then
            // shows the presented form.
            button.Click += (_, _) => display.Text = Present(presenterType, text = key == "←"
                ? text.Substring(0, Math.Max(text.Length - 1, 0)) : text.Length < maxLength ? text + key : text);
            grid.Children.Add(button);
        }
        // Pressing OK returns the edited text. Closing the window any other way returns the
        // initial string, or an empty string if that was null.
        return ShowMessage("", description, new StackPanel { Children = { display, grid } }, "OK")
            ? text : initString ?? "";
    }

    /// <summary>
    /// Password and PIN text is masked with one star per character, phone numbers and dates are
    /// shaped by ApplyPattern, and every other type shows the raw text.
    /// </summary>
    private static string Present(InputPresenterType presenterType, string text) => presenterType switch
    {
        InputPresenterType.Password or InputPresenterType.PinCode => new string('*', text.Length),
        InputPresenterType.PhoneNumber => ApplyPattern(text, "+# (###) ###-##-##"),
        InputPresenterType.Date => ApplyPattern(text, "##.##.####"),
        _ => text
    };

    /// <summary>
    /// Each # takes the next character of text and every other symbol is copied, stopping as soon
    /// as text runs out. For example, "12345" with "##.##.####" gives "12.34.5", "12" gives "12"
    /// with no trailing dot, and characters beyond the pattern's # count are dropped.
    /// </summary>
    private static string ApplyPattern(string text, string pattern)
    {
        var index = 0;
        return string.Concat(pattern.TakeWhile(_ => index < text.Length)
            .Select(symbol => symbol == '#' ? text[index++] : symbol));
    }

    private static bool ShowMessage(string title, string description, UIElement? content, params string[] buttons)
    {
        var window = new Window { Title = title, SizeToContent = SizeToContent.WidthAndHeight };
        var panel = new StackPanel { Children = { new TextBlock { Text = description } } };
        if (content != null) panel.Children.Add(content);
        var buttonRow = new StackPanel { Orientation = Orientation.Horizontal };
        foreach (var text in buttons)
        {
            var button = new Button { Content = text };
            // The first button sets DialogResult to true and any other button sets it to false;
            // both close the window. Closing through the title bar also makes ShowDialog return
            // false.
            button.Click += (_, _) => window.DialogResult = button == buttonRow.Children[0];
            buttonRow.Children.Add(button);
        }
        panel.Children.Add(buttonRow);
        window.Content = panel;
        return window.ShowDialog() == true;
    }

    private class HostScreen : IScreen
    {
        public RoutingState Router { get; } = new();
    }
}
