/*
 * Envelope for everything sent over RabbitMQ: a Message holding the client token, position token,
 * command type and a typed payload, converted to and from BSON with Json.NET. A sender builds it
 * from values and calls Serialize. A receiver builds it from bytes, and Value is null if decoding
 * fails.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Bson;
using System.IO;

namespace RabbitMQCommunication.Common
{
    public class RabbitMQMessage<T>
    {
        public RabbitMQMessage(string clientToken, string positionToken, RabbitMQCommandType rabbitMQCommandType, T value = default)
        {
            Value = new Message(clientToken, positionToken, rabbitMQCommandType, value);            
        }

        public RabbitMQMessage(byte[] bytes)
        { 
            Value = Deserialize(bytes); 
        }

        public Message Value { get; set; }

        /// <summary>
        /// Any exception, including one from malformed BSON, is swallowed and yields null, so
        /// callers must null-check Value.
        /// </summary>
        Message Deserialize(byte[] bytes)
        { 
            try { 
                using (MemoryStream ms = new MemoryStream(bytes))
                using (BsonDataReader reader = new (ms))
                {
                    if (reader != null)
                        return new JsonSerializer().Deserialize<Message>(reader);
                }

                return null;
            }
            catch { return null; }
        }

        public byte[] Serialize()
        {
            using (var ms = new MemoryStream())
            {
                // The writer's using block closes before ToArray runs, so the writer's output is
                // flushed into the stream first.
                using (BsonDataWriter w = new(ms))
                {
                    new JsonSerializer().Serialize(w, Value);
                }
                return ms.ToArray();
            }
        }

        public class Message
        {
            /// <summary>
            /// The class has no parameterless constructor, so Json.NET must deserialize through
            /// this one.
            /// </summary>
            public Message(string clientToken, string positionToken, RabbitMQCommandType commandType, T vobject = default)
            {                
                ClientToken = clientToken;
                PositionToken = positionToken;
                CommandType = commandType;
                Object = vobject;
            }

            public RabbitMQCommandType CommandType { get; set; }
            public T Object { get; set; }
            public string ClientToken { get; set; }
            public string PositionToken { get; set; }
        }
    }
}
