// Stand-in for the Gateway (api/InternalApi/) and HotelOnline (api/ExternalApi/) servers the starter calls: form POSTs
// answered from a data file (clients, users, positions, VAT rates, languages, texts). Binds 127.0.0.1 only.
using System.Collections.Specialized;
using System.Globalization;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Web;
using Microsoft.AspNetCore.WebUtilities;
using Microsoft.Net.Http.Headers;

namespace Stubs.HotelOnlineApi
{
    public class HotelOnlineApiServer : IDisposable
    {
        // the gateway's failure reasons, by their number on the wire
        private const int DeviceIdentificationClaimsValidationFaliure = 5, DeviceSubscriptionInvalid = 6,
            DeviceSubscriptionExpired = 7, ServiceToken = 8;

        private readonly HttpListener _listener = new HttpListener();

        public int Port { get; }

        /// <summary>The served data (HotelOnlineApiData.json unless another file is given); a test may change it.</summary>
        public JsonObject Data { get; }

        public HotelOnlineApiServer(int port = 0, string dataFile = null)
        {
            Data = JsonNode.Parse(File.ReadAllText(dataFile ?? Path.Combine(AppContext.BaseDirectory, "HotelOnlineApiData.json"))).AsObject();
            Port = port != 0 ? port : FreePort();
            _listener.Prefixes.Add($"http://127.0.0.1:{Port}/");
            _listener.Start();
            Task.Run(Serve);
        }

        public string Address => $"http://127.0.0.1:{Port}/";

        public void Dispose()
        {
            _listener.Close();
        }

        private static int FreePort()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            var port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return port;
        }

        private async Task Serve()
        {
            while (_listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = await _listener.GetContextAsync();
                }
                catch (Exception)
                {
                    return;
                }
                _ = Task.Run(() => Answer(context));
            }
        }

        private void Answer(HttpListenerContext context)
        {
            var response = context.Response;
            try
            {
                var body = new MemoryStream();
                context.Request.InputStream.CopyTo(body);
                var form = context.Request.ContentType?.StartsWith("application/x-www-form-urlencoded") == true
                    ? HttpUtility.ParseQueryString(Encoding.UTF8.GetString(body.ToArray())) : new NameValueCollection();
                var token = context.Request.Headers["API_CLIENT_TOKEN"];
                var parts = context.Request.Url.AbsolutePath.Trim('/').Split('/');
                var action = parts.Length == 3 && parts[0] == "api" ? parts[2] : string.Empty;

                (int status, object answer) result;
                lock (Data)
                {
                    result = parts.Length == 3 && parts[1] == "InternalApi" ? Gateway(action, form, token, context.Request.Url)
                        : parts.Length == 3 && parts[1] == "ExternalApi" ? HotelOnline(action, form, token, UploadedFile(context.Request.ContentType, body))
                        : (404, null);
                }

                response.StatusCode = result.status;
                if (result.answer != null)
                {
                    var text = result.answer as string;
                    var bytes = text != null ? Encoding.UTF8.GetBytes(text) : JsonSerializer.SerializeToUtf8Bytes(result.answer);
                    response.ContentType = text != null ? "text/plain; charset=utf-8" : "application/json; charset=utf-8";
                    response.OutputStream.Write(bytes, 0, bytes.Length);
                }
            }
            catch (Exception)
            {
                response.StatusCode = 500;
            }
            finally
            {
                response.Close();
            }
        }

        private IEnumerable<JsonNode> Clients => Data["clients"].AsArray();

        private JsonNode ClientByToken(string clientToken) => Clients.FirstOrDefault(c => (string)c["clientToken"] == clientToken);

        private (int, object) Gateway(string action, NameValueCollection form, string token, Uri url)
        {
            var knownApp = token == (string)Data["gatewayToken"];
            if (action == "ValidateCredentials")
            {
                return (200, ValidateCredentials(form["userEmail"], form["password"], knownApp));
            }
            if (!knownApp)
            {
                return (401, null);
            }

            switch (action)
            {
                case "GetHotelOnlineUrl":
                {
                    var client = ClientByToken(form["clientToken"]);
                    var positionToken = form["positionToken"];
                    if (client == null || (!string.IsNullOrEmpty(positionToken) && Position(client, positionToken) == null))
                    {
                        return (404, null);
                    }
                    var path = Encoding.UTF8.GetString(Convert.FromBase64String(form["path"] ?? string.Empty));
                    var baseUrl = (string)client["hotelOnlineUrl"] ?? $"http://{url.Authority}/";
                    return (200, baseUrl + path.TrimStart('/'));
                }
                case "GetLastTimestamp":
                {
                    var tableName = form["tableName"] ?? string.Empty;
                    var table = tableName.Contains("Lang") ? "languages" : tableName.Contains("Text") ? "texts" : null;
                    if (table == null)
                    {
                        return (400, null);
                    }
                    var last = Data[table].AsArray().Select(x => (long)x["timestamp"]).DefaultIfEmpty(0).Max();
                    return (200, new { tableName = table == "languages" ? 1 : 2, tableLastTimestamp = last });
                }
                case "GetTranslationsLanguagesRecords":
                    return (200, Between(Data["languages"].AsArray(), form));
                case "GetTranslatedTexts":
                    return (200, Between(Data["texts"].AsArray(), form).Where(x => (string)x["languageSymbol"] == form["languageSymbol"]).ToList());
                case "GetClientData":
                {
                    var client = ClientByToken(form["clientId"]);
                    return client == null ? (404, null) : (200, new
                    {
                        id = (int)client["id"],
                        clientId = (string)client["clientToken"],
                        clientApiToken = (string)client["apiClientToken"],
                        fisrtHotelName = (string)client["clientName"],
                        onlineBookingID = (string)client["onlineBookingID"]
                    });
                }
                case "GetApplicationsName":
                {
                    var client = ClientByToken(form["clientToken"]);
                    return client == null ? (404, null) : (200, (string)client["applicationsName"]);
                }
                case "GetApplicationsInstancesTokensLookup":
                    return (200, Clients.Select(c => (string)c["clientToken"]).ToList());
                case "BookingOnlineSendAppBuildCommand":
                {
                    var client = ClientByToken(form["clientToken"]);
                    return client == null || client["onlineBookingID"] == null ? (404, null) : (200, "build queued for " + (string)client["onlineBookingID"]);
                }
                default:
                    return (404, null);
            }
        }

        private object ValidateCredentials(string email, string password, bool knownApp)
        {
            var client = Clients.FirstOrDefault(c => c["users"].AsArray().Any(u => (string)u["email"] == email));
            var user = client?["users"].AsArray().First(u => (string)u["email"] == email);
            int reason;

            if (!knownApp)
            {
                reason = ServiceToken;
            }
            else if (user == null || (string)user["password"] != password)
            {
                reason = DeviceIdentificationClaimsValidationFaliure;
            }
            else if (user["subscriptionValidUntil"] == null)
            {
                reason = DeviceSubscriptionInvalid;
            }
            else if (DateTime.Parse((string)user["subscriptionValidUntil"], CultureInfo.InvariantCulture) < DateTime.Today)
            {
                reason = DeviceSubscriptionExpired;
            }
            else
            {
                return new { isValid = true, clientToken = (string)client["clientToken"], apiClientToken = (string)client["apiClientToken"], faliureReason = 0 };
            }

            return new { isValid = false, clientToken = (string)null, apiClientToken = (string)null, faliureReason = reason };
        }

        private static List<JsonNode> Between(JsonArray records, NameValueCollection form)
        {
            long.TryParse(form["startTimestamp"], out var start);
            if (!long.TryParse(form["endTimestamp"], out var end))
            {
                end = long.MaxValue;
            }
            return records.Where(x => (long)x["timestamp"] > start && (long)x["timestamp"] <= end).ToList();
        }

        private static JsonNode Position(JsonNode client, string positionToken) =>
            client["positions"].AsArray().FirstOrDefault(p => (string)p["positionToken"] == positionToken);

        /// <summary>The file part of a multipart/form-data request (its name and bytes), null when there is none</summary>
        private static JsonObject UploadedFile(string contentType, MemoryStream body)
        {
            if (!MediaTypeHeaderValue.TryParse(contentType, out var type) || type.MediaType != "multipart/form-data")
            {
                return null;
            }
            body.Position = 0;
            var reader = new MultipartReader(HeaderUtilities.RemoveQuotes(type.Boundary).Value, body);
            for (var section = reader.ReadNextSectionAsync().Result; section != null; section = reader.ReadNextSectionAsync().Result)
            {
                var disposition = section.GetContentDispositionHeader();
                if (disposition != null && disposition.IsFileDisposition())
                {
                    var content = new MemoryStream();
                    section.Body.CopyTo(content);
                    return new JsonObject { ["fileName"] = HeaderUtilities.RemoveQuotes(disposition.FileName).Value, ["content"] = Convert.ToBase64String(content.ToArray()) };
                }
            }
            return null;
        }

        private (int, object) HotelOnline(string action, NameValueCollection form, string token, JsonObject file)
        {
            var client = Clients.FirstOrDefault(c => !string.IsNullOrEmpty(token) && (string)c["apiClientToken"] == token);
            if (client == null)
            {
                return (401, null);
            }

            switch (action)
            {
                case "GetStarterConfiguration":
                {
                    var position = Position(client, form["positionToken"]);
                    return position == null ? (404, null) : (200, position["starterConfiguration"]);
                }
                case "GetPositionsInfos":
                    return (200, client["positions"].AsArray().ToDictionary(p => (string)p["positionToken"], p => (string)p["name"]));
                case "GetVatRates":
                {
                    if (!DateTime.TryParse(form["dateTime"], CultureInfo.InvariantCulture, DateTimeStyles.None, out var dateTime))
                    {
                        return (400, null);
                    }
                    // the rate of each number in force at that time
                    var rates = Data["vatRates"].AsArray()
                        .Where(x => DateTime.Parse((string)x["VAT_DataOd"], CultureInfo.InvariantCulture) <= dateTime)
                        .GroupBy(x => (int)x["VAT_Nr"])
                        .Select(g => g.OrderBy(x => DateTime.Parse((string)x["VAT_DataOd"], CultureInfo.InvariantCulture)).Last())
                        .ToList();
                    return (200, new { vatRates = rates });
                }
                case "BookingOnlineUploadApplication":
                    if (client["onlineBookingID"] == null || file == null)
                    {
                        return (400, null);
                    }
                    // kept for the client, as the booking engine's build takes it
                    client["uploadedApplication"] = file;
                    return (200, "uploaded");
                default:
                    return (404, null);
            }
        }
    }
}
