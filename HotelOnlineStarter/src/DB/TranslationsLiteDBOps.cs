/*
 * Points the inherited LiteDB operations at a translations database file in the HotelOnline folder
 * under common application data, using shared connection mode.
 */
namespace HotelOnlineStarter.DB
{
    class TranslationsLiteDBOps : BaseLiteDBOps
    {
        /// <summary>
        ///     Dohvatilac stringa LiteDB baze
        /// </summary>
        /// <returns></returns>
        internal override string GetliteDbConnectionString()
        {
            var commonAppDataPath = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "HotelOnline");

            // The folder is created if missing so that the database file can be created there.
            if (!System.IO.Directory.Exists(commonAppDataPath))
            {
                System.IO.Directory.CreateDirectory(commonAppDataPath);
            }

            return $@"Filename={System.IO.Path.Combine(commonAppDataPath, "TranslationsliteDB.db")};Connection=Shared;";
        }
    }
}
