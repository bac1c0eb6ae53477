using UnityEngine;

public class ConnectionUtils {

	/// <summary>
	/// Counts any reachable network as a connection, mobile data included.
	/// </summary>
	public static bool ThereIsConnection(){
		// true if NOT disconnected
		return !Application.internetReachability.Equals(NetworkReachability.NotReachable);
	}
}
