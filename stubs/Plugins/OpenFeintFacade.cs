// Stand-in for the OpenFeint plug-in (an online sign-in and leaderboard service not available here).
// Init finds no server, so the player stays offline and not logged in; only a test's own SignIn call
// logs a player in. It records and prints what it is asked.
public class OpenFeintFacade
{
	public bool isOffLine;
	bool initialized;
	bool loggedIn;

	public void Init(string name, string productKey, string productSecret, string appId, bool debug)
	{
		initialized = true;
		isOffLine = !loggedIn;
		PluginLog.Add("OpenFeint init " + (isOffLine ? "offline" : "logged in"));
	}

	public bool isInitialized() { return initialized; }

	public bool isUserLoggedIn() { return initialized && loggedIn; }

	public void OpenDashboard() { PluginLog.Add("OpenFeint dashboard opened"); }

	// A test's own sign-in or sign-out.
	public void SignIn(bool signedIn)
	{
		loggedIn = signedIn;
		isOffLine = false;
	}
}
