/*
 * Contract for opening ReactiveUI view models and stock dialogs. Navigate pushes T onto an
 * existing IScreen or RoutingState, Show returns the opened view model, and ShowDialog returns
 * nothing. Extra arguments are passed as Autofac NamedParameter arrays.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Autofac;
using Plugin.Sdk.Wpf.Dialogs.Diagnostics.Models;
using Plugin.Sdk.Wpf.Enums;
using Plugin.Sdk.Wpf.Models;
using ReactiveUI;

namespace Plugin.Sdk.Wpf.Interfaces;

/// <summary>
/// Сервиса диалоговых окон
/// </summary>
public interface IDialogService
{
    IContainer Container { get; }

    T Navigate<T>(IScreen screen, params NamedParameter[] parameters) where T : IRoutableViewModel;
    T Navigate<T>(RoutingState router, params NamedParameter[] parameters) where T : IRoutableViewModel;

    public T Show<T>(params NamedParameter[] parameters) where T : IRoutableViewModel;

    /// <summary>
    /// Screen here is a concrete type, separate from the ReactiveUI IScreen that Navigate takes.
    /// </summary>
    public T Show<T>(ProcessAttachingType attachingType,
        Screen screen, params NamedParameter[] parameters) where T : IRoutableViewModel;

    public void ShowDialog<T>(params NamedParameter[] parameters) where T : IRoutableViewModel;

    public void ShowDialog<T>(ProcessAttachingType attachingType,
        Screen screen, params NamedParameter[] parameters) where T : IRoutableViewModel;

    /// <summary>
    /// maxLength defaults to int.MaxValue and presenterType to None, and the result comes back as a
    /// string.
    /// </summary>
    string ShowKeyboard(string description = "Введите текст", string? initString = null,
        int maxLength = int.MaxValue, InputPresenterType presenterType = InputPresenterType.None);

    /// <summary>
    /// Same defaults as ShowKeyboard, plus specSymLeft and specSymRight, which are both null by
    /// default.
    /// </summary>
    string ShowNumpad(string description = "Введите текст", string? initString = null, int maxLength = int.MaxValue,
        InputPresenterType presenterType = InputPresenterType.None,
        string? specSymLeft = null, string? specSymRight = null);

    void ShowNotification(string title, string description, string continueButtonText);

    /// <summary>
    /// Ожидание в диалоге
    /// </summary>
    /// <param name="title"></param>
    /// <param name="description"></param>
    /// <param name="cancelButtonText"></param>
    /// <param name="isComplete"></param>
    /// <param name="onComplete"></param>
    void ShowWait(string title, string description, string cancelButtonText, Func<bool> isComplete, Action onCancel,
        Action onComplete);

    public bool ShowYesNo(string title, string description, string yesButtonText = "Yes",
        string noButtonText = "No");

    /// <summary>
    /// The items come from a delegate, so they are produced when the implementation invokes it, not
    /// at call time.
    /// </summary>
    public void ShowDiagnostics(string title, string description,
        string continueButtonText,
        Func<IEnumerable<DiagnosticItem>> diagnosticAction);

    /// <summary>
    /// Unlike the other overloads, parameters is not params here, so callers must pass an array
    /// explicitly.
    /// </summary>
    void ShowDialog<T>(AppRouterOptions options, NamedParameter[] parameters) where T : IRoutableViewModel;

    void ShowDialog<T>(ProcessAttachingType attachingType,
        Screen screen, AppRouterOptions options, params NamedParameter[] parameters) where T : IRoutableViewModel;

    /// <summary>
    /// The AppRouterOptions overloads mirror the earlier signatures, with the options placed before
    /// the parameters.
    /// </summary>
    T Show<T>(ProcessAttachingType attachingType,
        Screen screen, AppRouterOptions options, params NamedParameter[] parameters) where T : IRoutableViewModel;

    T Show<T>(AppRouterOptions options, params NamedParameter[] parameters) where T : IRoutableViewModel;
}
