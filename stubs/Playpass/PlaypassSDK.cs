// Stand-in for the Playpass account SDK, also shipped under the name DalvotecSDK (the same vendor
// sign-in API): a service with no account bound. Binding fails through the failure callback, logging
// out succeeds, and the logged-in type is "" (a guest).
public class PlaypassSDK
{
	public delegate void OnRequestBindAccountSuccessCallback(string message);
	public delegate void OnRequestBindAccountFailureCallback(string message);
	public delegate void OnGameLogOutSuccessCallback(string message, string loggedInType);
	public delegate void OnGameLogOutFailureCallback(string message);

	public static void bindingAccount(OnRequestBindAccountSuccessCallback success, OnRequestBindAccountFailureCallback failure)
	{
		failure?.Invoke("No account to bind: no account is signed in.");
	}

	public static void gameLogOut(OnGameLogOutSuccessCallback success, OnGameLogOutFailureCallback failure)
	{
		success?.Invoke("Logged out", getLoggedInType());
	}

	public static string getLoggedInType() { return string.Empty; }
}

/// <summary>The same SDK under its other name.</summary>
public class DalvotecSDK : PlaypassSDK { }
