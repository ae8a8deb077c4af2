/*
 * Supplies the main LiteDB database file under the common application data folder, creating the
 * folder on first use. It also stores the single client configuration by emptying its collection
 * and inserting the new item.
 */
using ApplicationCommon.StarterConfiguration;
using LiteDB;

namespace HotelOnlineStarter.DB
{
    internal class MainLiteDBOos : BaseLiteDBOps
    {
        /// <summary>
        ///     Dohvatilac stringa LiteDB baze
        /// </summary>
        /// <returns></returns>
        internal override string GetliteDbConnectionString()
        {
            var commonAppDataPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "HotelOnline");

            if (!Directory.Exists(commonAppDataPath))
            {
                Directory.CreateDirectory(commonAppDataPath);
            }

            // Shared connection mode lets LiteDB open the file per operation, so separate
            // processes can use the same database file.
            return $@"Filename={Path.Combine(commonAppDataPath, "MainliteDB.db")};Connection=Shared;";
        }

        /// <summary>
        ///     The desk has one client configuration: it replaces the stored one
        /// </summary>
        internal bool Create(ClientConfiguration item)
        {
            try
            {
                using (var db = new LiteDatabase(GetliteDbConnectionString()))
                {
                    var configurationCol = db.GetCollection<ClientConfiguration>();

                    // Deleting everything before the insert leaves exactly one ClientConfiguration
                    // document after a successful call.
                    configurationCol.DeleteAll();
                    configurationCol.Insert(item);

                    db.Commit();

                    return true;
                }
            }
            catch (Exception _)
            {
                // Any failure, including one in the path or folder setup, is reported as false.
                return false;
            }
        }
    }
}
