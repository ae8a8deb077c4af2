#nullable disable
using System;
using System.Threading.Tasks;
using Microsoft.Maui.Graphics;
using NLog;

namespace HotelOnlineStarter.Core.StatusBar;

/// <summary>
/// Holds the one message the status bar shows. The returned tasks are already completed, so
/// awaiting them never yields.
/// </summary>
public class StatusBarService
{
    #region Properties

    public static Color Red => Colors.Red;
    public static Color Green => Colors.Green;

    /// <summary>The record the status bar shows; null when it is reset.</summary>
    public StatusBarRecord Current { get; private set; }

    /// <summary>Raised with the record to show (null: reset); the page's status bar listens.</summary>
    public event EventHandler<StatusBarRecord> StatusChanged;

    #endregion

    private readonly ILogger _logger;

    public StatusBarService(ILogger logger)
    {
        _logger = logger;
    }

    public Task ShowMessageOnStatusBar(string message, bool status)
    {
        _logger.Info($"StatusBar: {message}");
        Current = new StatusBarRecord(message, status);
        // Handlers run synchronously on the caller's thread, before the method returns.
        StatusChanged?.Invoke(this, Current);
        return Task.CompletedTask;
    }

    public Task ResetStatusBar()
    {
        Current = null;
        StatusChanged?.Invoke(this, null);
        return Task.CompletedTask;
    }
}
