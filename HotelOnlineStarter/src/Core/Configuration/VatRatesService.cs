/*
 * Fetches VAT rates from the internal API, keeps them in a static cache keyed by the day they were
 * fetched, and converts them into a DataSet with one "VAT" table. GetVatRates serves the cached
 * list while its date is today and otherwise refetches through sendVatRatesGetRequst.
 * IsVatRatesWillBeChangedTomorow fetches the rates anew and compares their DataSet XML with the
 * XML of the DataSet GetVatRates returns. It stores that answer in a second static cache. Both
 * caches are static, so all instances of the service share them.
 */
using ApplicationCommon.InternalApi.Gateway.DTO;
using ApplicationCommon.InternalApi.HotelOnline;
using ApplicationCommon.StarterConfiguration;
using NLog;
using System.Data;

namespace HotelOnlineStarter.Core.Configuration
{
    public class VatRatesService
    {
        /// <summary>
        /// Rates paired with the date they were fetched on; a date other than today, or a null
        /// list, makes GetVatRates fetch again.
        /// </summary>
        private static KeyValuePair<DateTime, List<VATRatesDTO.VATRate>> _vats;
        /// <summary>
        /// The change check's answer, keyed by the day after it was computed; null means no answer
        /// is stored yet.
        /// </summary>
        private static KeyValuePair<DateTime, bool?> _isTomoroVatsWillChange;
        private readonly StarterConfigurationService _starterConfigurationService;
        private readonly HotelOnlineInternalApiClient _internalApiClient;
        private readonly ILogger _logger;

        public VatRatesService(StarterConfigurationService starterConfigurationService, HotelOnlineInternalApiClient internalApiClient, ILogger logger)
        {
            // Only this dependency is null-checked; the API client and logger are stored as given.
            _starterConfigurationService = starterConfigurationService ?? throw new ArgumentNullException(nameof(starterConfigurationService));
            _internalApiClient = internalApiClient;
            _logger = logger;
        }
        private async Task<bool> sendIsVatAboutToChangeTomorowReuest()
        {
            try
            {
                var clientConfiguaiton = _starterConfigurationService.GetClientConfiguration();
                if (clientConfiguaiton is not null && clientConfiguaiton.AreDefinded())
                {
                    _internalApiClient.UpdateClientApiToken();
                    VATRatesDTO vats = await _internalApiClient.GetVatRatesAsync(clientConfiguaiton.ClientToken);
                    DataSet currentVats = GenerateDataset(vats.VATRates);
                    // GetVatRates runs before _vats is overwritten on the next line, so the fresh
                    // rates are compared with the cached list when that list is from today. When
                    // it is not, GetVatRates fetches again and the fresh rates are compared with
                    // that second fetch.
                    _isTomoroVatsWillChange = new KeyValuePair<DateTime, bool?>(DateTime.Now.Date.AddDays(1).Date, currentVats.GetXml() != (await GetVatRates()).GetXml());
                    _vats = new KeyValuePair<DateTime, List<VATRatesDTO.VATRate>>(DateTime.Now.Date, vats.VATRates);
                    return true;
                }
                return false;
            }
            catch (Exception ex)
            {
                // Any failure here, including the exception GetVatRates throws, is logged and
                // reported as false.
                _logger.Error(ex);
                return false;
            }
        }
        private async Task<bool> sendVatRatesGetRequst()
        {
            try
            {
                var clientConfiguaiton = _starterConfigurationService.GetClientConfiguration();
                if (clientConfiguaiton is not null && clientConfiguaiton.AreDefinded())
                {
                    _internalApiClient.UpdateClientApiToken();
                    VATRatesDTO vats = await _internalApiClient.GetVatRatesAsync(clientConfiguaiton.ClientToken);
                    _vats = new KeyValuePair<DateTime, List<VATRatesDTO.VATRate>>(DateTime.Now.Date, vats.VATRates);
                    return true;
                }
                return false;
            }
            catch (Exception ex)
            {
                _logger.Error(ex);
                return false;
            }
        }

        /// <summary>
        /// Columns are added without a type, so they default to string and each value is stored as
        /// its string form. A null list makes the loop throw.
        /// </summary>
        private static DataSet GenerateDataset(List<VATRatesDTO.VATRate> vATRates)
        {
            DataSet vatsDs = new DataSet();
            DataTable table = new DataTable("VAT");
            table.Columns.Add("VAT_ID");
            table.Columns.Add("VAT_Nr");
            table.Columns.Add("VAT_Symbol");
            table.Columns.Add("VAT_Procent");
            table.Columns.Add("VAT_DataOd");
            table.Columns.Add("VAT_CzyZwolniona");
            table.Columns.Add("VAT_CzyNiePodlega");
            table.Columns.Add("VAT_CzyStawkaDlaRolnika");
            foreach (var vat in vATRates)
            {
                var row = table.NewRow();
                row["VAT_ID"] = vat.VAT_ID;
                row["VAT_Nr"] = vat.VAT_Nr;
                row["VAT_Symbol"] = vat.VAT_Symbol;
                row["VAT_Procent"] = vat.VAT_Procent;
                row["VAT_DataOd"] = vat.VAT_DataOd;
                row["VAT_CzyZwolniona"] = vat.VAT_CzyZwolniona;
                row["VAT_CzyNiePodlega"] = vat.VAT_CzyNiePodlega;
                // The rate list supplies no value for this column; it is always written as false.
                row["VAT_CzyStawkaDlaRolnika"] = false;
                table.Rows.Add(row);
            }
            vatsDs.Tables.Add(table);
            return vatsDs;
        }

        internal async Task<bool> IsVatRatesWillBeChangedTomorow()
        {
            // The cached answer is reused only when its stored date equals today. An answer
            // computed on day D is stored under D+1, so it is served from the cache on day D+1.
            if (_isTomoroVatsWillChange.Key.Date != DateTime.Now.Date || _isTomoroVatsWillChange.Value is null)
            {
                if (await sendIsVatAboutToChangeTomorowReuest())
                    return _isTomoroVatsWillChange.Value.Value;
                // When the rates cannot be fetched, a change is assumed.
                return true;
            }
            return _isTomoroVatsWillChange.Value.Value;
        }
        internal async Task<DataSet> GetVatRates()
        {
            if (_vats.Key.Date != DateTime.Now.Date || _vats.Value is null)
            {
                if (await sendVatRatesGetRequst())
                    return GenerateDataset(_vats.Value);
                // The caller gets an exception rather than an empty DataSet when the rates cannot
                // be fetched.
                throw new Exception("nie udało się pobrać Stawek Vat");
            }
            else
            {
                return GenerateDataset(_vats.Value);
            }
        }
    }
}
