/*
 * Signs the player into Google Play Games and reports scores to leaderboards. Start activates the
 * platform and signs in automatically only if an earlier sign-in was saved. showLeadreboards signs
 * in on the first tap and opens the leaderboard UI once signed in, while sendScore silently drops
 * scores until then.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;
using GooglePlayGames;

public class pGameCenter : MonoBehaviour {

	public static pGameCenter GC;

    //was singIn or not
    private bool wasSignedIn = false;

    private bool isSignIn = false;


    private string[] lBoardNames_ANDR = new string[] {
        "YOUR_LEADERBOARD_ID_1",
        "YOUR_LEADERBOARD_ID_2"
    };
    private string[] lBoardNames_iOS = new string[] {
        "YOUR_IOS_LEADERBOARD_ID_1",
        "YOUR_IOS_LEADERBOARD_ID_2"
    };

    private void Start() {
		GC = this;

        GooglePlayGames.PlayGamesPlatform.Activate();

        wasSignedIn = pSaver.saver().loadInt("wasSignedIn") == 1;

        if (wasSignedIn)
            signIn();
    }


    private void signIn() {
        Social.localUser.Authenticate((bool success) => {
            // handle success or failure
            if (success) {
                isSignIn = true;
                wasSignedIn = true;
                pSaver.saver().saveInt("wasSignedIn", 1);
            }
        });
    }

    public void showLeadreboards() {

        if (!isSignIn) {
            signIn();
        } else {
            Social.ShowLeaderboardUI();
        }


        pMedia.media().playSound(gameObject, "mClick02");
    }




    public void sendScore(int score, int gameMode) {

        if (!isSignIn)
            return;


        // gameMode is 1-based: mode 1 uses the first board id, and mode 2 uses the second.
        string lName = lBoardNames_ANDR[gameMode - 1];



        Social.ReportScore(score, lName,
            (bool success) => {
            });
    }
}
