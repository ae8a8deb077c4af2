#pragma warning disable 1591

namespace HotelOnlineStarter
{
	/// <summary>
	/// This is not intended to be used directly in your code.
	/// This class is used as part of Xamarin's Android integration.
	/// </summary>
	public class Resource : _Microsoft.Android.Resource.Designer.ResourceConstant
	{
		public Resource()
		{
		}
	}
}
#pragma warning restore 1591
