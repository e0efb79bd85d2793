// Stand-in for the Android plugin (Google Play games, Twitter, Facebook and the share intent): the
// sign-in services are not reached. Each call signs in at once or prints what it would send, and
// dispatches the plugin's events to the listeners.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class CEvent {
	public string name;
	public object data;
	public CEvent(string name, object data) { this.name = name; this.data = data; }
}

// Listeners take no argument (Action) or the event (Action<CEvent>).
public class EventDispatcher {
	internal static readonly Dictionary<Type, EventDispatcher> singletons = new Dictionary<Type, EventDispatcher>();
	readonly Dictionary<string, List<Delegate>> listeners = new Dictionary<string, List<Delegate>>();

	public void addEventListener(string eventName, Delegate listener) { Listeners(eventName).Add(listener); }
	public void removeEventListener(string eventName, Delegate listener) { Listeners(eventName).Remove(listener); }

	public void dispatch(string eventName, object data = null) {
		foreach (Delegate listener in Listeners(eventName).ToList()) {
			if (listener is Action plain) plain();
			else ((Action<CEvent>) listener)(new CEvent(eventName, data));
		}
	}

	List<Delegate> Listeners(string eventName) {
		if (!listeners.ContainsKey(eventName)) listeners[eventName] = new List<Delegate>();
		return listeners[eventName];
	}
}

public class Singletone<T> : EventDispatcher where T : EventDispatcher, new() {
	public static T instance {
		get {
			if (IsDestroyed) singletons[typeof(T)] = new T();
			return (T) singletons[typeof(T)];
		}
	}

	public static bool IsDestroyed { get { return !singletons.ContainsKey(typeof(T)); } }
}

public enum GPConnectionState { STATE_DISCONNECTED, STATE_CONNECTED }

public class GooglePlayConnection : Singletone<GooglePlayConnection> {
	public static GPConnectionState state;

	public void connect() {
		Debug.Log("Google Play: signed in");
		state = GPConnectionState.STATE_CONNECTED;
		dispatch("player_connected");
	}
}

public class GooglePlayResult {
	public string achievementId;
	public string message;
}

public class GooglePlayManager : Singletone<GooglePlayManager> {
	public void showLeaderBoard(string leaderboardName) { Debug.Log("Google Play: leaderboard " + leaderboardName); }
	public void showAchivmentsUI() { Debug.Log("Google Play: achievements"); }

	public void submitScore(string leaderboardName, int score) {
		Debug.Log("Google Play: score " + score + " to " + leaderboardName);
		dispatch("score_submited", new GooglePlayResult { message = " " + score + " submitted" });
	}

	public void reportAchievement(string achievementName) {
		Debug.Log("Google Play: achievement " + achievementName);
		dispatch("achievement_updated", new GooglePlayResult { achievementId = achievementName, message = "unlocked" });
	}
}

public class AndroidTwitterManager : Singletone<AndroidTwitterManager> {
	public bool IsAuthed { get; private set; }

	public void Init(string consumerKey, string consumerSecret) { dispatch("twitter_inited"); }

	public void AuthificateUser() {
		Debug.Log("Twitter: signed in");
		IsAuthed = true;
		dispatch("authentication_succeeded");
	}

	public void Post(string status) {
		Debug.Log("Twitter: tweet " + status);
		dispatch("post_succeeded");
	}
}

// Login takes the focus from the game while the user signs in, as the Facebook app does.
public class SPFacebook : Singletone<SPFacebook> {
	public bool IsLoggedIn { get; private set; }

	public void Init() { dispatch("facebook_inited"); }

	public void Login(string scopes) {
		dispatch("game_focus_changed", false);
		Debug.Log("Facebook: signed in for " + scopes);
		IsLoggedIn = true;
		dispatch("authentication_succeeded");
		dispatch("game_focus_changed", true);
	}

	public void Post(string toId, string link, string linkName, string linkCaption, string linkDescription, string picture, string actionName, string actionLink, string reference) {
		Debug.Log("Facebook: post " + linkCaption + ": " + linkDescription + " " + link);
		dispatch("post_succeeded");
	}
}

public static class AndroidShareIntent {
	public static void Share(string caption, string message) { Debug.Log("Share: " + caption + ": " + message); }
}
