/*
 * Shares the current score by Android share sheet, Twitter, Facebook, email or SMS, with text
 * built from the game manager's score, app name and bundle id. Start subscribes to the
 * AndroidTwitterManager and SPFacebook singletons, initialises both, and finds the game manager;
 * OnDestroy unsubscribes the same handlers. For Twitter and Facebook, Share first checks a local
 * signed-in flag and starts login when it is unset; init callbacks set the flag for users already
 * signed in, and auth callbacks set it after login. A successful Facebook login posts at once,
 * whereas a Twitter login only sets the flag.
 */
using UnityEngine;

/// <summary>
/// Selects the channel inside Share; each value has a matching parameterless Share method below.
/// </summary>
public enum SocialShareType {
    General,
    Twitter,
    Facebook,
    Email,
    Text
}

public class SocialManager : MonoBehaviour {

	public string TWITTER_CONSUMER_KEY = "YOUR_TWITTER_CONSUMER_KEY";
	public string TWITTER_CONSUMER_SECRET = "YOUR_TWITTER_CONSUMER_SECRET";

    GameManager gm;
    /// <summary>
    /// Picture link handed to the Facebook post alongside the store link.
    /// </summary>
    public string IconURL;

    /// <summary>
    /// Both flags start false and are only ever set true in this class.
    /// </summary>
    private bool isTwitterAuth;
    private bool isFacebookAuth;

    void Start() {

     	Singletone<AndroidTwitterManager>.instance.addEventListener("twitter_inited", OnTwitterInit);
        Singletone<AndroidTwitterManager>.instance.addEventListener("authentication_succeeded", OnTwitterAuth);
        Singletone<AndroidTwitterManager>.instance.addEventListener("post_succeeded", OnTwitterPost);
        Singletone<AndroidTwitterManager>.instance.addEventListener("post_failed",  OnTwitterPostFailed);

		// Handlers are attached before Init, so an init event raised during Init still reaches
		// OnTwitterInit.
		Singletone<AndroidTwitterManager>.instance.Init(TWITTER_CONSUMER_KEY, TWITTER_CONSUMER_SECRET);


        //mobile Init
        Singletone<SPFacebook>.instance.addEventListener("facebook_inited", OnFacebookInit);
        
        //Auth
        Singletone<SPFacebook>.instance.addEventListener("authentication_succeeded", OnFacebookAuth);
        
        
        //Posting
        Singletone<SPFacebook>.instance.addEventListener("post_succeeded",  OnFacebookPost);
        Singletone<SPFacebook>.instance.addEventListener("post_failed",  OnFacebookPostFailed);

        // Focus changes arrive with a bool payload, which OnFacebookFocusChanged reads.
        Singletone<SPFacebook>.instance.addEventListener("game_focus_changed", OnFacebookFocusChanged);

        Singletone<SPFacebook>.instance.Init();

        gm = GameObject.Find("Game Manager").GetComponent<GameManager>();

    }

    private void OnDestroy() {


        Singletone<AndroidTwitterManager>.instance.removeEventListener("twitter_inited", OnTwitterInit);
        Singletone<AndroidTwitterManager>.instance.removeEventListener("authentication_succeeded", OnTwitterAuth);
        Singletone<AndroidTwitterManager>.instance.removeEventListener("post_succeeded", OnTwitterPost);
        Singletone<AndroidTwitterManager>.instance.removeEventListener("post_failed",  OnTwitterPostFailed);

 
        Singletone<SPFacebook>.instance.removeEventListener("facebook_inited", OnFacebookInit);
        Singletone<SPFacebook>.instance.removeEventListener("authentication_succeeded", OnFacebookAuth);
        Singletone<SPFacebook>.instance.removeEventListener("post_succeeded",  OnFacebookPost);
        Singletone<SPFacebook>.instance.removeEventListener("post_failed",  OnFacebookPostFailed);
        Singletone<SPFacebook>.instance.removeEventListener("game_focus_changed", OnFacebookFocusChanged);

    }

 

    /// <summary>
    /// Parameterless entry points for each channel, usable where only a no-argument callback can be
    /// attached.
    /// </summary>
    public void ShareGeneral(){
        Share(SocialShareType.General);
    }

    public void ShareTwitter(){
        Share(SocialShareType.Twitter);
    }

    public void ShareFacebook(){
        Share(SocialShareType.Facebook);
    }

    public void ShareEmail(){
        Share(SocialShareType.Email);
    }

    public void ShareText(){
        Share(SocialShareType.Text);
    }


	public void Share( SocialShareType type) {

        // Dont share if impression in progress
        if ( Chartboost.CBBinding.isImpressionVisible() ) {
            // Returning here skips both posting and any login prompt.
            return;
        }

        switch ( type ) {


            case SocialShareType.General : 
                string bodyG = "I got a score of " + gm.score + " on " + gm.AppName + ".  Beat that! https://play.google.com/store/apps/details?id=" + gm.AppBundleID;
                AndroidShareIntent.Share("New " + gm.AppName + " Score", bodyG);
                break;


            case SocialShareType.Twitter : 
                // When not signed in, a tap only starts login; OnTwitterAuth then sets the flag,
                // and the user must share again to post.
                if (!isTwitterAuth) {
                    Singletone<AndroidTwitterManager>.instance.AuthificateUser();
                } else{
                    AndroidPostTwitter();
                } 
                break;

            case SocialShareType.Facebook : 
                if ( !isFacebookAuth ) {
                    // Requests email and publish_actions; OnFacebookAuth then posts automatically.
                    Singletone<SPFacebook>.instance.Login("email,publish_actions");
                } else {
                    AndroidPostFacebook();
                }
                break;

            case SocialShareType.Email : 
                // General, email, text and Twitter build the same message; change them together.
                string bodyE = "I got a score of " + gm.score + " on " + gm.AppName + ".  Beat that! https://play.google.com/store/apps/details?id=" + gm.AppBundleID;
                // Leaves the recipient empty and prefills the subject and body in the mailto link.
                Application.OpenURL( "mailto:?subject=New " + gm.AppName +" Score&body=" + bodyE );
                break;

            case SocialShareType.Text :
                string bodyT = "I got a score of " + gm.score + " on " + gm.AppName + ".  Beat that! https://play.google.com/store/apps/details?id=" + gm.AppBundleID;
                // Opens the messaging handler with only a prefilled body.
                Application.OpenURL( "sms:?body=" + bodyT );
                break;
        }
		
	}
	
	private void AndroidPostTwitter() {

		Singletone<AndroidTwitterManager>.instance.Post( "I got a score of " + gm.score + " on " + gm.AppName + ".  Beat that! https://play.google.com/store/apps/details?id=" + gm.AppBundleID);
		
	}
	
	private void AndroidPostFacebook() {
		
        string link = "https://play.google.com/store/apps/details?id=" + gm.AppBundleID;

        // Unlike the other channels, the score text here carries no link; the store link goes as
        // its own argument, with IconURL passed further along.
        Singletone<SPFacebook>.instance.Post("", link, gm.AppName, "New " + gm.AppName + " score",
                                 "I got a score of " + gm.score + " on " + gm.AppName + ".  Beat that!",
                                 IconURL,
                                 string.Empty,
                                 string.Empty,
                                 string.Empty);
        
	}


    private void OnTwitterPost() {
        Debug.Log("Congrats, you just posted something to twitter");
    }
    
    private void OnTwitterPostFailed() {
        Debug.Log("Opps, twitter post failed, something was wrong");
    }

    private void OnTwitterInit() {
        
        // Only ever sets the flag; a user who is not signed in keeps it false until OnTwitterAuth.
        if(Singletone<AndroidTwitterManager>.instance.IsAuthed) {
            isTwitterAuth = true;
        }
    }


    void OnTwitterAuth() {
        isTwitterAuth = true;
    }

    //--------------------------------------
    //  FACEBOOK METHODS
    //--------------------------------------

    private void OnFacebookFocusChanged(CEvent e) {
        bool focused = (bool) e.data;

        // Freezes game time when focus is lost and restores it to exactly 1 on return, whatever
        // scale was in use before.
        if (!focused) {
            Time.timeScale = 0;
        } else {
            Time.timeScale = 1;
        }
    }
    
    void OnFacebookInit() {
        
        if(Singletone<SPFacebook>.instance.IsLoggedIn) {
            isFacebookAuth = true;
        } else {
            Debug.Log ("user Login -> false");
        }
    }
    
    
    void OnFacebookAuth() {
        // Any successful login posts immediately, so the Facebook share that prompted the login
        // completes without a second tap.
        isFacebookAuth = true;

        AndroidPostFacebook();

        Debug.Log ("user Login -> true");
    }


    void OnFacebookPost() {
        Debug.Log ("Facebook Posting complete");
    }

    
    void OnFacebookPostFailed() {
        Debug.Log ("Opps, post failed, something was wrong");
    }



}
