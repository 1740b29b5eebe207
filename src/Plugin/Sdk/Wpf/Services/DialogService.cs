using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using System.Windows.Threading;
using Autofac;
using Autofac.Core;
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

    public T Navigate<T>(IScreen screen, params NamedParameter[] parameters) where T : IRoutableViewModel =>
        Navigate<T>(screen.Router, parameters.Append<Parameter>(TypedParameter.From(screen)));

    public T Navigate<T>(RoutingState router, params NamedParameter[] parameters) where T : IRoutableViewModel =>
        Navigate<T>(router, parameters.AsEnumerable<Parameter>());

    private T Navigate<T>(RoutingState router, IEnumerable<Parameter> parameters) where T : IRoutableViewModel
    {
        var viewModel = Container.Resolve<T>(parameters);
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
        var area = screen.WorkingArea;
        var window = new Window
        {
            Title = options.Title, Width = options.Width, Height = options.Height, Left = area.Left, Top = area.Top
        };
        if (attachingType != ProcessAttachingType.None)
            new WindowInteropHelper(window).Owner =
                Process.GetProcessesByName(frontProcessName).FirstOrDefault()?.MainWindowHandle ?? IntPtr.Zero;
        var host = new HostScreen();
        viewModel = Navigate<T>(host, parameters);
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
        var completed = false;
        var progress = new ProgressBar { IsIndeterminate = true, Height = 8 };
        var timer = new DispatcherTimer { Interval = TimeSpan.FromMilliseconds(300) };
        timer.Tick += (_, _) =>
        {
            if (!isComplete()) return;
            completed = true;
            Window.GetWindow(progress)?.Close();
        };
        timer.Start();
        ShowMessage(title, description, progress, cancelButtonText);
        timer.Stop();
        (completed ? onComplete : onCancel)();
    }

    public string ShowKeyboard(string description, string? initString, int maxLength,
        InputPresenterType presenterType) => ShowInput(description, initString, maxLength, 9,
        "1234567890ЁЙЦУКЕНГШЩЗХЪФЫВАПРОЛДЖЭЯЧСМИТЬБЮ ←".Select(char.ToString));

    public string ShowNumpad(string description, string? initString, int maxLength, InputPresenterType presenterType,
        string? specSymLeft, string? specSymRight) => ShowInput(description, initString, maxLength, 3,
        ["7", "8", "9", "4", "5", "6", "1", "2", "3", specSymLeft, "0", specSymRight, "←"]);

    private static string ShowInput(string description, string? initString, int maxLength, int columns,
        IEnumerable<string?> keys)
    {
        var text = initString ?? "";
        var display = new TextBlock { Text = text, FontSize = 24 };
        var grid = new WrapPanel { Width = columns * 48 };
        foreach (var key in keys)
        {
            var button = new Button { Content = key, Width = 48, Height = 48, IsEnabled = key != null };
            button.Click += (_, _) => display.Text = text = key == "←"
                ? text.Substring(0, Math.Max(text.Length - 1, 0)) : text.Length < maxLength ? text + key : text;
            grid.Children.Add(button);
        }
        return ShowMessage("", description, new StackPanel { Children = { display, grid } }, "OK")
            ? text : initString ?? "";
    }

    private static bool ShowMessage(string title, string description, UIElement? content, params string[] buttons)
    {
        var window = new Window
        {
            Title = title, SizeToContent = SizeToContent.WidthAndHeight,
            WindowStartupLocation = WindowStartupLocation.CenterScreen
        };
        var panel = new StackPanel { Margin = new Thickness(16), Children = { new TextBlock { Text = description } } };
        if (content != null) panel.Children.Add(content);
        var buttonRow = new StackPanel { Orientation = Orientation.Horizontal };
        foreach (var text in buttons)
        {
            var button = new Button { Content = text, Margin = new Thickness(4) };
            button.Click += (_, _) => window.DialogResult = button == buttonRow.Children[0];
            buttonRow.Children.Add(button);
        }
        panel.Children.Add(buttonRow);
        window.Content = panel;
        return window.ShowDialog() == true;
    }

    /// <summary>
    /// The router of a window that Show or ShowDialog opens.
    /// </summary>
    private class HostScreen : IScreen
    {
        public RoutingState Router { get; } = new();
    }
}
