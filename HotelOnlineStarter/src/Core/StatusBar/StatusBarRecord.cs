/*
 * Holds one timestamped status-bar entry. Its Light colour is orange when Status is unknown, red
 * for false and green for true.
 */
#nullable disable
using System;
using Microsoft.Maui.Graphics;

namespace HotelOnlineStarter.Core.StatusBar;

public class StatusBarRecord
{
    #region Properties

    public DateTime DateTime { get; set; }
    public bool? Status { get; set; }
    public string Text { get; set; }
    public Color Light => !Status.HasValue ? Colors.Orange : !Status.Value ? StatusBarService.Red : StatusBarService.Green;

    #endregion

    #region Constructors

    public StatusBarRecord()
    {
    }

    public StatusBarRecord(string text, bool? status = null, DateTime? dateTime = null)
    {
        // A missing or DateTime.MinValue timestamp becomes the local current time.
        if (!dateTime.HasValue || dateTime.Value.Equals(DateTime.MinValue))
        {
            dateTime = DateTime.Now;
        }

        DateTime = dateTime.Value;
        Status = status;
        // Text is required, and null throws ArgumentNullException.
        Text = text ?? throw new ArgumentNullException(nameof(text));
    }

    #endregion
}
