/*
 * Common result of a device command, echoing the CommandId together with a success flag,
 * transaction id, error message and optional data.
 */
namespace RabbitMQCommunication.DTOs
{
    public class ResultDTO
    {
        public ResultDTO(int commandId, bool? isSucces, string? errorMessag = null, string? transactionId = null, string? data = null)
        {
            CommandId = commandId;
            // A null success value counts as failure.
            IsSuccess = isSucces ?? false;
            // A null or empty transaction id is stored as "0", so TransactionId is never null
            // after construction.
            if(string.IsNullOrEmpty(transactionId))
                transactionId = "0";
            TransactionId = transactionId;
            ErrorMessage = errorMessag;
            Data = data;
        }
         

        public int CommandId { get; set; }       

        #region Result
        public bool IsSuccess { get; set; }
        public string TransactionId { get; set; }
        public string? ErrorMessage { get; set; }        
        public string? Data { get; set; }
        #endregion
    }
}
