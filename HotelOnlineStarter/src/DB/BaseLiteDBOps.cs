/*
 * Generic read and bulk-write helpers over a LiteDB file whose connection string each subclass
 * supplies. Every call opens and disposes its own LiteDatabase.
 */
using LiteDB;

namespace HotelOnlineStarter.DB
{
    internal abstract class BaseLiteDBOps
    {
        /// <summary>
        ///     Dohvatilac stringa LiteDB baze
        /// </summary>
        /// <returns></returns>
        internal abstract string GetliteDbConnectionString();

        internal List<T> GetAll<T>()
        {
            using (var db = new LiteDatabase(GetliteDbConnectionString()))
            {
                // ToList materializes the results before the database is disposed.
                return db.GetCollection<T>().FindAll().ToList();
            }
        }

        internal bool CreateMany<T>(List<T> items)
        {
            try
            {
                using (var db = new LiteDatabase(GetliteDbConnectionString()))
                {
                    // Upsert inserts new items and replaces existing ones with the same id. Any
                    // exception yields false instead of propagating.
                    db.GetCollection<T>().Upsert(items);

                    db.Commit();

                    return true;
                }
            }
            catch (Exception _)
            {
                return false;
            }
        }
    }
}
