/*
 * Base class holding a single string payload, Data, used by the command types that carry raw data.
 */
using System.ComponentModel.DataAnnotations;

namespace RabbitMQCommunication.DTOs
{
    public class BaseDTO
    {
        public string Data { get; set; } = string.Empty;

        public BaseDTO()
        {

        }

        /// <summary>
        /// Sets Data as given, so a null argument makes Data null, while new BaseDTO() binds to the
        /// parameterless constructor and keeps the empty string.
        /// </summary>
        public BaseDTO(string? data = null)
        {
            Data = data;
        }

        public BaseDTO(BaseDTO other)
        {
            Data = other.Data;
        }
    }    
}
