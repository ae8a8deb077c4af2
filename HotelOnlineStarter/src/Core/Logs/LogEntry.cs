/*
 * Plain data record for one log line: identifier, timestamp, severity level, logger name and
 * message.
 */
using System;

namespace HotelOnlineStarter.Core.Logs
{
    public class LogEntry
    {
        public string Id { get; set; }
        public DateTime Date { get; set; }
        public string Level { get; set; }
        public string Logger { get; set; }
        public string Message { get; set; }


    }
}
