/*
 * Drives the main menu. It shows the chosen bus model, swaps between the bottom panel and the
 * credit, select and multiplayer panels, and sends buttons to scenes, Google Play Games sign-in
 * and external pages. Opening any panel hides panelBawah and closing it shows panelBawah again,
 * which also decides whether Escape can quit. The bus display relies on BusKeTemp, stored in
 * GlobalVarS, naming the child that is currently visible.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using GooglePlayGames;
using UnityEngine.SocialPlatforms;

public class MenuS : MonoBehaviour
{
    public GameObject canvasCredit;
    public GameObject canvasSelect;
    public GameObject canvasMulti;
    public GameObject panelBawah;
    public GameObject Tfull;
    public GameObject buses;

    /// <summary>
    /// Escape presses seen while the bottom panel is shown. The first press is only counted, and
    /// any later press quits.
    /// </summary>
    int backClick = 0;

    // Start is called before the first frame update
    void Start()
    {
        SoundManager.increaseBgSound();
        changeBus(GlobalVarS.BusKe);

        if (GlobalVarS.IsFullIAP==1) {
            Tfull.SetActive(false);
        }
        SilentloginGPlus();
    }

    /// <summary>
    /// Marks the purchase and clears the lock flag of every bus child from index 1 upward. Writing
    /// false stores 1, which isLockBus reads as unlocked. The flag for child 0 is not written here.
    /// </summary>
    public void unlockedAll() {
        
        GlobalVarS.IsFullIAP = 1;
        for (int i = 1; i < buses.transform.childCount; i++)
        {
            GlobalVarS.SetBool("isLockBus" + i, false);
        }
        Tfull.SetActive(false);
    }

    /// <summary>
    /// Signs in quietly at menu start if needed. The result is ignored, and the buttons below retry
    /// sign-in whenever they need it.
    /// </summary>
    void SilentloginGPlus() {
        if (!Social.localUser.authenticated)
        {
            Social.localUser.Authenticate((bool success) => {
            });
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape) && panelBawah.activeInHierarchy) {
            if (backClick == 0)
            {
                backClick++;
            }
            else {
                Application.Quit();
            }
        }
    }

    public void clickSingle() {
        SoundManager.playSound("CLICK");
        SceneManager.LoadScene("SingleS");
        GlobalVarS.GameMode = 0;
    }

    /// <summary>
    /// Opens the multiplayer panel only after sign-in succeeds. The panels switch inside the
    /// authentication callback, so a failed attempt leaves the menu unchanged.
    /// </summary>
    public void clickMulti() {
        SoundManager.playSound("CLICK");
        if (!Social.localUser.authenticated)
        {
            Social.localUser.Authenticate((bool success) => {
                if (success)
                {
                    canvasMulti.SetActive(true);
                    panelBawah.SetActive(false);
                }
                else
                {
                    Debug.Log("not sign in");
                }
            });
        }
        else
        {
            canvasMulti.SetActive(true);
            panelBawah.SetActive(false);
        }
    }

    public void clickAch()
    {
        SoundManager.playSound("CLICK");
        if (!Social.localUser.authenticated)
        {
            Social.localUser.Authenticate((bool success) => {
                if (success)
                {
                    Social.ShowAchievementsUI();
                }
                else
                {
                    Debug.Log("not sign in");
                }
            });
        }
        else {
            Social.ShowAchievementsUI();
        }
    }

    public void clickLeaderBoard()
    {
        SoundManager.playSound("CLICK");
        if (!Social.localUser.authenticated)
        {
            Social.localUser.Authenticate((bool success) => {
                if (success)
                {
                    Social.ShowLeaderboardUI();
                }
                else
                {
                    Debug.Log("not sign in");
                }
            });
        }
        else
        {
            Social.ShowLeaderboardUI();
        }
    }

    public void clickCloseMulti() {
        SoundManager.playSound("CLICK");
        canvasMulti.SetActive(false);
        panelBawah.SetActive(true);
    }



    /// <summary>
    /// Shows the selection panel, then calls iniAwal on its SelectS each time the panel opens.
    /// </summary>
    public void clickSelect() {
        SoundManager.playSound("CLICK");
        canvasSelect.SetActive(true);
        panelBawah.SetActive(false);

        canvasSelect.GetComponent<SelectS>().iniAwal();
    }

    public void clickCloseSelect()
    {
        SoundManager.playSound("CLICK");
        canvasSelect.SetActive(false);
        panelBawah.SetActive(true);
    }

    //menampilkan bus mana ke 0 
    public void changeBus(int _ke) {
        // Saves the new choice, hides the child recorded in BusKeTemp, shows child _ke and records
        // it as the visible one. For example, with BusKeTemp 0 and _ke 2, child 0 is hidden, child
        // 2 is shown and BusKeTemp becomes 2. At Start, BusKeTemp from the last session names the
        // child to hide. _ke must be a valid child index.
        GlobalVarS.BusKe = _ke;
        Debug.Log("Gbk: " + GlobalVarS.BusKe + ", Gbkt: " + GlobalVarS.BusKeTemp);
        buses.transform.GetChild(GlobalVarS.BusKeTemp).gameObject.SetActive(false);
        buses.transform.GetChild(GlobalVarS.BusKe).gameObject.SetActive(true);
        GlobalVarS.BusKeTemp = GlobalVarS.BusKe;
    }

    public void clickCredit() {
        SoundManager.playSound("CLICK");
        canvasCredit.SetActive(true);
        panelBawah.SetActive(false);
    }

    public void clickCloseCredit() {
        SoundManager.playSound("CLICK");
        canvasCredit.SetActive(false);
        panelBawah.SetActive(true);
    }

    public void clickMiverio() {
        SoundManager.playSound("CLICK");
        Application.OpenURL("https://store.example/developer?id=Example+Studio&hl=en");
    }

    public void clickFB() {
        SoundManager.playSound("CLICK");
        Application.OpenURL("https://social.example/ExampleStudio/");
    }

    public void clickTW() {
        SoundManager.playSound("CLICK");
        Application.OpenURL("https://microblog.example/examplestudio");
    }
}
