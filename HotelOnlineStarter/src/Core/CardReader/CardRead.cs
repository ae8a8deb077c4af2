/*
 * Handles a card-read command from RabbitMQ by waiting on the shared card reader loop's receive
 * event. ReadAsync resets three fields, subscribes its handler, then polls the fields while
 * Instance_OnReadedByCardReader fills them from the reader's bytes. The outcome goes into a
 * ReadCardResult message with the caller's client and position tokens and is returned serialized.
 * Every exit path unsubscribes the handler.
 */
using System.Threading.Tasks;
using CommonDeviceCommunication.CardReader;
using NLog;
using RabbitMQCommunication.Commands;
using RabbitMQCommunication.Common;
using RabbitMQCommunication.DTOs;
using Newtonsoft.Json;

namespace HotelOnlineStarter.Core.CardReader
{
    public class CardRead
    {
        readonly Logger _cardReaderLogger;
        public CardRead()
        {
            _cardReaderLogger = LogManager.GetLogger("CardReaderLogger");
            // These defaults give up to three waits of 30 seconds each, so an unanswered read
            // returns after about 90 seconds.
            RepeatCount = 3;
            TimeOutInSeconds = 30;
        }
        internal int RepeatCount { get; set; } 
        internal int TimeOutInSeconds { get; set; } 
        private string _data;
        private string _errorMessage;
        private bool? _isSuccess;
        internal async Task<byte[]> ReadAsync(RabbitMQMessage<object> message)
        {
            // Reset so that values left by an earlier read cannot end this wait at once.
            _data = null;
            _errorMessage=null;
            _isSuccess = null;

            try
            {
                var clientToken = message.Value.ClientToken;
                var positionToken = message.Value.PositionToken;
                CardReadCommand readCommand = JsonConvert
                    .DeserializeObject<CardReadCommand>(message.Value.Object.ToString());

                _cardReaderLogger.Info($"Rozkaz odczytania karty");

                // Without a running reader loop, the caller gets a failed result at once instead
                // of waiting.
                if (CardReaderLoop.Instance == null)
                {
                    return new RabbitMQMessage<ResultDTO>(clientToken, positionToken, RabbitMQCommandType.ReadCardResult, new ResultDTO(readCommand.CommandId, false,"Czytnik kart nie dziala", null, null))
                            .Serialize();
                }

                CardReaderLoop.Instance._onOdebranoCzytnikRS += Instance_OnReadedByCardReader;
                
                for (int i = 0; i < RepeatCount; i++)
                {
                    var startTime = System.DateTime.Now;
                    // DateTime ticks are 100 ns, so 30 seconds is 30 × 10,000,000 = 300,000,000
                    // ticks; the loop ends early once the handler sets data or the success flag.
                    while (_isSuccess == null && string.IsNullOrEmpty(_data) && (System.DateTime.Now.Subtract(startTime).Ticks) < TimeOutInSeconds * 10000000)
                    {



                        // Blocks the calling thread in 100 ms steps while the handler updates the
                        // fields from the reader's event.
                        System.Threading.Thread.Sleep(100);

                    }
                    if ((_isSuccess == null))
                    {
                        // A timeout with no card becomes a failure, so the checks below can read
                        // Value.
                        _isSuccess = false;

                    }
                    if ((!string.IsNullOrEmpty(_data) && _isSuccess.Value))
                    {
                        _cardReaderLogger.Info($"karta odczytana | Id : "+ readCommand.CommandId + " data : "+ readCommand.Data);
                        CardReaderLoop.Instance._onOdebranoCzytnikRS -= Instance_OnReadedByCardReader;
                        return new RabbitMQMessage<ResultDTO>(clientToken, positionToken, RabbitMQCommandType.ReadCardResult, new ResultDTO(readCommand.CommandId, _isSuccess.Value, _errorMessage, null, _data))
                                .Serialize();
                    }

                    // Before the last attempt, the flag goes back to null and the next pass waits
                    // again. On the last attempt, e.g. i = 2 with RepeatCount 3, the failure is
                    // returned.
                    if ((!_isSuccess.Value && i < (RepeatCount - 1)))
                    {
                        _cardReaderLogger.Info("Nieudało się odczytać kartę | Id : " + readCommand.CommandId);
                        _isSuccess = null;
                    }
                    else
                    {
                        _cardReaderLogger.Info("Nieudało się odczytać kartę | Id : " + readCommand.CommandId);
                        CardReaderLoop.Instance._onOdebranoCzytnikRS -= Instance_OnReadedByCardReader;
                       return new RabbitMQMessage<ResultDTO>(clientToken, positionToken, RabbitMQCommandType.ReadCardResult, new ResultDTO(readCommand.CommandId, _isSuccess.Value, _errorMessage, null, _data))
                                .Serialize();
                    }

                }
                // Reached only when the loop runs no passes, since each pass either returns or
                // moves on to the next.
                CardReaderLoop.Instance._onOdebranoCzytnikRS -= Instance_OnReadedByCardReader;
                return new RabbitMQMessage<ResultDTO>(clientToken, positionToken, RabbitMQCommandType.ReadCardResult, new ResultDTO(readCommand.CommandId, _isSuccess.Value, _errorMessage, null, _data))
                        .Serialize();
            }
            catch (System.Exception )
            {
                // Unsubscribes so that the shared reader loop stops calling into this instance
                // after the failed read.
                if (CardReaderLoop.Instance != null)
                {
                    CardReaderLoop.Instance._onOdebranoCzytnikRS -= Instance_OnReadedByCardReader;
                }
                string clientToken = message.Value.ClientToken;
                string positionToken = message.Value.PositionToken;
                // The command id is reported as 0 because the command may not have been parsed.
                return new RabbitMQMessage<ResultDTO>(clientToken, positionToken, RabbitMQCommandType.ReadCardResult, new ResultDTO(0, false, "Exception", null, _data))
                        .Serialize();
            }

          

        }
        private void Instance_OnReadedByCardReader(object sender, byte[] e)
        {
            try
            {
                // Empty reads are ignored, so the wait keeps running until data arrives or the
                // timeout ends it.
                if (e.Length > 0)
                {
                    // The raw bytes are kept as Base64 text in the string that is passed to the
                    // result.
                    _data = System.Convert.ToBase64String(e);
                    _errorMessage = string.Empty;
                    _isSuccess = true;
                }
            }
            catch (System.Exception  ex)
            {
                _cardReaderLogger.Error(ex);
            }
        }
    }
}
