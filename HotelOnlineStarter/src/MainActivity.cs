using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Webkit;
using AndroidX.Core.View;
using Microsoft.Maui;
using _Microsoft.Android.Resource.Designer;

namespace HotelOnlineStarter;

[Activity(Theme = "@style/Maui.SplashTheme", MainLauncher = true, ConfigurationChanges = ConfigChanges.ScreenSize | ConfigChanges.Orientation | ConfigChanges.ScreenLayout | ConfigChanges.SmallestScreenSize | ConfigChanges.UiMode | ConfigChanges.Density)]
public class MainActivity : MauiAppCompatActivity
{
	protected override void OnCreate(Bundle savedInstanceState)
	{
		base.OnCreate(savedInstanceState);
		
		if ((int)global::Android.OS.Build.VERSION.SdkInt >= 19)
		{
#if DEBUG
			WebView.SetWebContentsDebuggingEnabled(true); // debug builds only: it opens the web content to a debugger
#endif
			WindowCompat.SetDecorFitsSystemWindows(Window, false);
			var windowInsetsController = new WindowInsetsControllerCompat(Window, Window.DecorView);
			windowInsetsController.Hide(WindowInsetsCompat.Type.SystemBars());
			windowInsetsController.SystemBarsBehavior = 2;
		}
	}
}
