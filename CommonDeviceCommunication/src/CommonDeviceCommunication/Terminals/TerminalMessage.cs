/*
 * Carries one message raised by a terminal driver, with an optional three-state status, an
 * attached value and two flags. The constructor throws ArgumentNullException for a null message
 * but accepts an empty one; the property setters accept anything afterwards.
 */
using System;

namespace CommonDeviceCommunication.Terminals
{
    public class TerminalMessage
    {
        public TerminalMessage(bool? status, string message, object value = null, bool isWindow = false, bool isResponeAwaited = false)
        {
            Status = status;
            Message = message ?? throw new ArgumentNullException(nameof(message));
            Value = value;
            IsWindow = isWindow;
            IsResponeAwaited = isResponeAwaited;
        }

        public bool? Status { get; set; }
        public string Message { get; set; }
        public object Value { get; set; }
        public bool IsWindow { get; set; }
        public bool IsResponeAwaited { get; set; }
    }
}
