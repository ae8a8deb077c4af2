/*
 * Two enums: kinds of URL action and names of parameters.
 */
namespace HotelOnlineStarter.Core;

public enum UrlAction
{
    None,
    DownloadFile,
    DownloadReportSheme,
    OpenBrowser,
}

public enum ParameterName
{
    Default,
    Url,
    DownloadedFileName,
    FilePath
}
