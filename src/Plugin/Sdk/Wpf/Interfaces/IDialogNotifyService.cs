/*
 * Contract that exposes key-down and barcode-scan events as observable streams, with overloads
 * that attach key-down handling to a UserControl or a Window and return an IDisposable.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Plugin.Sdk.Wpf.Interfaces;

/// <summary>
/// Сервис нотификации диалоговых окон
/// </summary>
public interface IDialogNotifyService
{
    public IObservable<KeyEventArgs> KeyDown { get; }
    public IObservable<string> BarcodeScanned { get; }
    IDisposable CreateKeyDownEvent(UserControl control);
    IDisposable CreateKeyDownEvent(Window window);
}
