/*
 * Switches among three UI pages, calling PageExit on the current page and then PageEnter on the
 * new one, and picks the matching background music. Awake hides every page, and Start reads
 * DFE.instance and opens the title page only after all Awake calls have run. ClickGame gates game
 * ids above 0 behind the full version.
 */
using UnityEngine;

public class HUD : MonoBehaviour {

    public static HUD instance;

    private DFE gm;

    public StartPage startPage;
    public IngamePage ingamePage;
    public MultiPlayPage lobbyPage;

    private Page currentPage;

    void Awake() {
        instance = this;

        startPage.gameObject.SetActive(false);
        ingamePage.gameObject.SetActive(false);

        lobbyPage.gameObject.SetActive(false);
    }

    void Start() {
        gm = DFE.instance;

        GotoTitle();
    }

    /// <summary>
    /// On the first switch currentPage is null, so only PageEnter runs.
    /// </summary>
    void GotoPage(Page page) {
        if (currentPage != null) {
            currentPage.PageExit();
        }
        currentPage = page;

        currentPage.PageEnter();
    }

    public void GotoTitle() {
        GotoPage(startPage);
        SoundManager.PlayBGM("sd_title", 2);
    }

    public void GotoGame() {
        GotoPage(ingamePage);
        SoundManager.PlayBGM("sd_game", 2);
    }

    /// <summary>
    /// The title music is restarted only when it is not already playing, so coming from the title
    /// page does not restart the track.
    /// </summary>
    public void GotoLobby () {
        GotoPage(lobbyPage);
        if (SoundManager.bgmPlayingClip != "sd_title")  {
            SoundManager.PlayBGM("sd_title", 2);
        }
    }

    public void ShowGameEnd (bool win) {
        ingamePage.GetComponent<IngamePage>().Result(win);
    }

    /// <summary>
    /// Id 0 always starts a game; in the free version any higher id shows a popup instead. The
    /// popup's confirm action opens a store page only on iPhone, and its cancel action does
    /// nothing.
    /// </summary>
    public void ClickGame (int id) {

        if (id > 0 && DFE.instance.freeVersion) {
            Popup.ShowPopup("Please update to full version", () => {
                if (Application.platform == RuntimePlatform.IPhonePlayer) {
                    Application.OpenURL("https://itunes.apple.com/app/idYOUR_APP_ID");
                }
            }, () => { });
        } else {
            gm.StartGame(id);
        }
    }
}
