/*
 * Process-wide static flags; IsPendingUpdate links Updater's download and install steps.
 */
namespace HotelOnlineStarter.Core;

public static class VirtualEnvironmentVariables
{ 
    public static bool IsDevelopment;
    public static bool IsPendingUpdate;
}
