/*
 * Keeps terminal payment records in a shared-connection LiteDB file under the common application
 * data folder. Records can be looked up by transaction id. Reads go through the inherited GetAll.
 * Create, Delete and RemoveOld each open their own database and turn any exception into a false
 * result. Every insert is followed by trimming the collection to its ten highest Ids.
 */
using HotelOnlineStarter.Core.Terminal;
using LiteDB;

namespace HotelOnlineStarter.DB
{
    internal class TerminalPaymentsDBOps : BaseLiteDBOps
    {
        /// <summary>
        ///     Dohvatilac stringa LiteDB baze
        /// </summary>
        /// <returns></returns>
        internal override string GetliteDbConnectionString()
        {
            var commonAppDataPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "HotelOnline");

            // The folder is created on demand so that LiteDB can create the file inside it.
            if (!Directory.Exists(commonAppDataPath))
            {
                Directory.CreateDirectory(commonAppDataPath);
            }

            return $@"Filename={Path.Combine(commonAppDataPath, "TherminalPayments.db")};Connection=Shared;";
        }

        internal StoredPayment? TryGetPaymant(string transactionId)
        {
            return GetAll<StoredPayment>().Where(x=>x.TransactionId == transactionId).FirstOrDefault();
        }

        internal StoredPayment? TryGetLastPaymant()
        {
            // "Last" follows the order GetAll returns; no sort is applied.
            return GetAll<StoredPayment>().LastOrDefault();
        }

        internal StoredPayment? GetPaymant(string transactionId)
        {
            // First throws when no record matches, whereas TryGetPaymant returns null.
            return GetAll<StoredPayment>().Where(x => x.TransactionId == transactionId).First();
        }

        internal bool IsReversePossible(string transactionId)
        {
            return GetAll<StoredPayment>().Where(x => x.TransactionId == transactionId).Any();
        }

        internal bool Create(StoredPayment item)
        {
            try
            {
                using (var db = new LiteDatabase(GetliteDbConnectionString()))
                {
                    var paymentsCol = db.GetCollection<StoredPayment>();

                    paymentsCol.Insert(item);

                    db.Commit();

                    // RemoveOld catches its own errors, so a failed trim still lets Create return
                    // true.
                    RemoveOld();

                    return true;
                }
            }
            catch (Exception _)
            {
                return false;
            }
        }

        /// <summary>
        ///     A reversed payment: no longer to reverse
        /// </summary>
        internal bool Delete(StoredPayment item)
        {
            try
            {
                using (var db = new LiteDatabase(GetliteDbConnectionString()))
                {
                    // Delete returns false when no document has that Id.
                    var deleted = db.GetCollection<StoredPayment>().Delete(item.Id);

                    db.Commit();

                    return deleted;
                }
            }
            catch (Exception _)
            {
                return false;
            }
        }

        internal bool RemoveOld()
        {
            try
            {
                List<ObjectId> idsToExclude = new List<ObjectId>();
                using (var db = new LiteDatabase(GetliteDbConnectionString()))
                {
                    // The ten highest Ids are kept and every other record is deleted. For example,
                    // with 12 records, 2 are removed and the method returns true. With 10 or
                    // fewer, nothing is deleted and it returns false.
                    idsToExclude = GetAll<StoredPayment>()
                                    .OrderByDescending(record => record.Id)
                                    .Take(10)
                                    .Select(record => record.Id)
                                    .ToList();

                    var deletedCount = db.GetCollection<StoredPayment>().DeleteMany(record => !idsToExclude.Contains(record.Id));

                    db.Commit();

                    return deletedCount>0;
                }
            }
            catch (Exception _)
            {
                return false;
            }
        }

     }

}
