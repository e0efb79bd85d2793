/*
 * Keeps a signed-in flag for Google Play, driven by connection events, and lets leaderboard
 * display, achievement display, score submission and achievement reports through only while it is
 * set. Start subscribes to the GooglePlayConnection and GooglePlayManager singletons, sets the
 * flag at once if already connected, then asks to connect immediately and again one second later.
 * OnDestroy unsubscribes the same handlers. The public methods do nothing when not signed in.
 */
using UnityEngine;

public class ScoresManager : MonoBehaviour {

    public bool isAuthenticated;

    GameManager gm;

    public string leaderboard_id = "com.alrenex.flaptolap.score";
    public string LEADERBOARD_NAME = "leaderboard_high_score";

    private void Start(){

        // Cleared before subscribing; afterwards only the connect and disconnect handlers change
        // it.
        isAuthenticated = false;

        Singletone<GooglePlayConnection>.instance.addEventListener("player_connected",  OnPlayerConnected);       
        Singletone<GooglePlayConnection>.instance.addEventListener("player_disconnected", OnPlayerDisconnected);

        Singletone<GooglePlayManager>.instance.addEventListener ("achievement_updated", OnAchievmentUpdated);
        Singletone<GooglePlayManager>.instance.addEventListener ("score_submited", OnScoreSubmited);

        // A connection made before this Start raises no new event, so the state is read directly.
        if(GooglePlayConnection.state == GPConnectionState.STATE_CONNECTED) {
            
            OnPlayerConnected();
        } 

        // Connect on start as workaround for leaerbaord not showing bug
        Singletone<GooglePlayConnection>.instance.connect();

        // Invoke finds the method by name, so renaming OnConnect breaks the delayed second connect
        // without a compile error.
        Invoke("OnConnect", 1f);

    }

    private void OnConnect() {

        Singletone<GooglePlayConnection>.instance.connect();

    }
    
    private void OnDestroy() {
        
        // Each singleton is checked separately, and handlers are removed only from those not
        // already destroyed.
        if(!Singletone<GooglePlayConnection>.IsDestroyed) {
            //remove all listeners
            //we dont want to listen this events anymore   
            
            Singletone<GooglePlayConnection>.instance.removeEventListener ("player_connected", OnPlayerConnected);       
            Singletone<GooglePlayConnection>.instance.removeEventListener ("player_disconnected", OnPlayerDisconnected);
        }
        
        
        if(!Singletone<GooglePlayManager>.IsDestroyed) {
            Singletone<GooglePlayManager>.instance.removeEventListener ("achievement_updated", OnAchievmentUpdated);
            Singletone<GooglePlayManager>.instance.removeEventListener ("score_submited", OnScoreSubmited);
        }
        
    }



    
    //Events Handler
    //Old event system
    
    private void OnAchievmentUpdated(CEvent e) {
        
        GooglePlayResult result =  e.data as GooglePlayResult;
        Debug.Log("OnAchievmentUpdated Id: " + result.achievementId + "\n status: " + result.message);
        
    } 
    
    private void OnScoreSubmited(CEvent e) {
        
        GooglePlayResult result =  e.data as GooglePlayResult;
        Debug.Log("OnScoreSubmited" + result.message);
        
    } 
    
    private void OnPlayerDisconnected() {
        isAuthenticated = false;
    }
    
    private void OnPlayerConnected() {
        isAuthenticated = true;
    }




    public void ShowHighScores(){
            if ( isAuthenticated) {
                // Opens the leaderboard by LEADERBOARD_NAME, the same key ReportScore submits to.
                Singletone<GooglePlayManager>.instance.showLeaderBoard(LEADERBOARD_NAME);
            } else {
                // Not connected.
            }
    }

    public void ShowAchievements() {
            if ( isAuthenticated) {
                Singletone<GooglePlayManager>.instance.showAchivmentsUI();
            }
    }


    public void ReportScore(int score)  {

            // The thresholds are independent checks, so a score of 3500 submits the score and
            // reports noob, novice, good and pro, while a score under 100 reports none.
            if ( isAuthenticated) {

                Singletone<GooglePlayManager>.instance.submitScore(LEADERBOARD_NAME, score);

                // Achievements need to be reported every time.

                if(  score >= 100) {
                    ReportAchievement("noob", 100);
                } 

                if(  score >= 500) {
                    ReportAchievement("novice", 100);
                }

                if(  score >= 1000) {
                    ReportAchievement("good", 100);
                }

                if(  score >= 3000) {
                    ReportAchievement("pro", 100);
                }

                if(  score >= 10000) {
                    ReportAchievement("elite", 100);
                }

            }
    }

    public void ReportAchievement(string name, double percent = 100) {

        if (isAuthenticated) {

            // The id passed is the name prefixed with achievement_, for example achievement_elite.
            Singletone<GooglePlayManager>.instance.reportAchievement("achievement_" +  name);
        }
    }

}
