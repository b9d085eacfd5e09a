// Stand-in registration for the plug-ins' Java classes: the host calls PluginStandIns.Register()
// once at start (again to start afresh). It registers each Java stand-in with
// EngineHost.RegisterJavaClass, clearing what they kept, and signs the sign-in service out and puts it behind Unity's Social.
public static class PluginStandIns
{
	public static void Register()
	{
		PurchaseServiceJava.Register();
		NotificationJava.Register();
		SignInService.Default.Clear();
		UnityEngine.EngineHost.LocalUser = SignInService.Default;
		UnityEngine.Social.Active = SignInService.Default;
		AddsSystemJava.Register(); BrandBoostJava.Register();
		FingerGestures.Clear();
	}
}
