/*
 * When a 2D collider enters this trigger and later leaves above it, the list chosen by loadScene
 * is asked to load its next page.
 */
using UnityEngine;

/// <summary>
/// add trigger to the bottom of scroll content
/// </summary>
public class LoadTrigger : MonoBehaviour {
    /// <summary>
    /// Any trigger entry sets this. It is cleared only when a collider leaves at or below this
    /// object.
    /// </summary>
    bool catched = false;

    public LoadSceneType loadScene;

	void OnTriggerEnter2D(Collider2D other) {
		catched = true;
	}

    void OnTriggerExit2D(Collider2D other) {
        if (catched) {
            // An exit above this object's y loads a page and leaves catched set. An exit at or
            // below resets it, so the next exit loads nothing until another entry.
            if (other.gameObject.transform.position.y > transform.position.y) {
                LoadNextPage();
            } else {
                catched = false;
            }
        }
    }

    public void LoadNextPage()
    {
        // Each case forwards to the LoadNextPage of one panel singleton. Any other loadScene value
        // does nothing.
        switch (loadScene)
        {
            case LoadSceneType.GAMES_UPCOME:
                Panel_Game.s_instance.gameWatch.LoadNextPage();
                
                break;
            case LoadSceneType.GAMES_END:
                Panel_Game.s_instance.gameResult.LoadNextPage();
                break;
            case LoadSceneType.GAMES_MY:
                Panel_Game.s_instance.myGame.LoadNextPage();
                break;

            case LoadSceneType.NEWS:
                Panel_NewsList.s_instance.LoadNextPage();
                break;
            case LoadSceneType.MY_BET:
                Panel_Member.s_instance.memberMyBet.LoadNextPage();
                break;
            case LoadSceneType.BET_DETAIL:
                Panel_Game.s_instance.gameDetail.gambleDetail.LoadNextPage();
                break;
        }
    }


}
