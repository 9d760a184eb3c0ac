/*
 * Runs one multiplayer round. Start begins matchmaking through GplusMultiS and leaves the round
 * paused. init then runs fInitMulti, which records the player list, announces this player's bus,
 * spawns one bus per player and counts down to the first row. Each finished row of matched images
 * adds time and score, moves this player's bus one unit toward negative z and broadcasts its new
 * z, while MoveBus and DestroyBus apply other players' messages. Update drains the timer and
 * leapfrogs two road segments until time runs out.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.SceneManagement;

public class MultiS : MonoBehaviour
{
    public static MultiS instance;

    public GameObject canvasPause;
    public GameObject canvasAds;
    public GameObject canvasResult;
    public GameObject canvasNotif;
    public GameObject Tmenu;

    public Text countT;
    public Image timerbar;
    public Text skorT;
    public Text skorAnimT;

    public GameObject contGambar;
    public GameObject contEnvi;
    public GameObject cam;
    public GameObject[] busesObj;

    GameObject busObj;

    public GameObject[] posBusArr;
    GameObject posBusFix;

    /// <summary>
    /// Completed rows so far; every second one lengthens the next row.
    /// </summary>
    int soalKe = 0;
    int gambarKe;
    /// <summary>
    /// Row length, starting at 3 and capped at maxtotGambar, which is 9.
    /// </summary>
    int totGambar = 3;
    int maxtotGambar = 9;

    /// <summary>
    /// Seconds left, kept at or below maxTime. The timer bar shows currTime / maxTime, so 7.5 fills
    /// it to 0.75.
    /// </summary>
    float currTime;
    float maxTime = 10;

    bool isGameKelar;
    /// <summary>
    /// True from Start until the countdown ends, and again while the pause panel is open. Answers
    /// and the Update work are ignored while it is set.
    /// </summary>
    bool isGamePause;
    int skor;
    int bonusSkor;

    int noPemain;
    string[] idPemain;

    void Awake()
    {
        instance = this;
    }

    // Start is called before the first frame update
    void Start()
    {
        DOTween.Init(false, true, LogBehaviour.ErrorsOnly);

        SoundManager.reduceBgSound();

        soalKe = 0;
        totGambar = 3;

        currTime = maxTime;
        isGameKelar = false;
        isGamePause = true;

        GplusMultiS.Instance.StartMatchMaking();
    }

    public void init() {
        StartCoroutine(fInitMulti());
    }

    IEnumerator fInitMulti() {
        countT.text = "LOADING..";
        countT.fontSize = 40;

        int totPemain = GplusMultiS.Instance.getAllPlayers().Count;
        busesObj = new GameObject[totPemain];
        GlobalVarS.busesPemain = new int[totPemain];
        idPemain = new string[totPemain];
        // Only player counts of 2, 3 and 4 pick a start layout, and the children of that layout
        // give each slot its x position.
        if (totPemain == 2)
        {
            posBusFix = posBusArr[0];
        }
        else if (totPemain == 3)
        {
            posBusFix = posBusArr[1];
        }
        else if (totPemain == 4)
        {
            posBusFix = posBusArr[2];
        }

        // Each player's participant id is stored by slot. For the local player, that slot becomes
        // noPemain, takes the saved bus choice and is announced with a message such as "B1,3"
        // (slot 1, bus 3). Other slots start at 0 in the new array.
        for (int i = 0; i < totPemain; i++)
        {
            LogS.instance.displayLog("\n" + GplusMultiS.Instance.getAllPlayers()[i].DisplayName);
            idPemain[i] = GplusMultiS.Instance.getAllPlayers()[i].ParticipantId;
            if (GplusMultiS.Instance.getAllPlayers()[i].ParticipantId == GplusMultiS.Instance.getMyParticipantID())
            {
                LogS.instance.displayLog("\nmasuk\n");
                noPemain = i;
                GlobalVarS.busesPemain[i] = GlobalVarS.BusKe;
                LogS.instance.displayLog("\nnoPemain: " + noPemain + ", busesPemain: " + GlobalVarS.busesPemain[i]);

                GplusMultiS.Instance.BroadCastBusPemain("B" + i + "," + GlobalVarS.BusKe);
            }
        }

        yield return new WaitForSeconds(0.5f);

        countT.text = "Create Buses";

        for (int i = 0; i < totPemain; i++)
        {
            createBus(i);
        }

        yield return new WaitForSeconds(0.5f);
        StartCoroutine(countDown());
    }

    /// <summary>
    /// Shows 3, 2 and 1 for one second each with a scale-up tween, then a blank second, before
    /// dealing the first row and unpausing.
    /// </summary>
    IEnumerator countDown()
    {
        countT.text = "3";
        countT.fontSize = 60;
        countT.GetComponent<AudioSource>().Play();
        countT.GetComponent<RectTransform>().localScale = new Vector3(0f, 0f, 0f);
        countT.GetComponent<RectTransform>().DOScale(new Vector3(1f, 1f, 1f), 0.9f).SetEase(Ease.OutBounce, 10, 5);
        yield return new WaitForSeconds(1f);
        countT.text = "2";
        countT.GetComponent<RectTransform>().localScale = new Vector3(0f, 0f, 0f);
        countT.GetComponent<RectTransform>().DOScale(new Vector3(1f, 1f, 1f), 0.9f).SetEase(Ease.OutBounce, 10, 5);
        yield return new WaitForSeconds(1f);
        countT.text = "1";
        countT.GetComponent<RectTransform>().localScale = new Vector3(0f, 0f, 0f);
        countT.GetComponent<RectTransform>().DOScale(new Vector3(1f, 1f, 1f), 0.9f).SetEase(Ease.OutBounce, 10, 5);
        yield return new WaitForSeconds(1f);
        countT.text = string.Empty;
        countT.GetComponent<RectTransform>().localScale = new Vector3(0f, 0f, 0f);
        countT.GetComponent<RectTransform>().DOScale(new Vector3(1f, 1f, 1f), 0.9f).SetEase(Ease.OutBounce, 10, 5);
        yield return new WaitForSeconds(1f);
        getSoal();
        isGamePause = false;
        Tmenu.SetActive(true);
    }

    void createBus(int j) {
        // x comes from layout slot j and z from the start marker of the first road segment. Each
        // bus uses the prefab its player chose.
        busObj = Instantiate(Resources.Load("bus/Bis" + GlobalVarS.busesPemain[j]), new Vector3(posBusFix.transform.GetChild(j).position.x, 0, contEnvi.transform.GetChild(0).GetChild(0).position.z), Quaternion.identity) as GameObject;
        LogS.instance.displayLog("\n"+busObj+", noPemain: "+noPemain+", j: "+j);
        if (noPemain == j) {
            // Only the local bus gets the camera; every other bus has child 2 turned off.
            cam.GetComponent<CameraFollow>().init(busObj);
        }
        else {
            busObj.transform.GetChild(2).gameObject.SetActive(false);
        }
        

        busesObj[j] = busObj;
    }

    /// <summary>
    /// Clears the row: gambarKe returns to 0, and the first totGambar images go back to full
    /// opacity and are hidden.
    /// </summary>
    void refreshSoal() {
        gambarKe = 0;

        for (int i = 0; i < totGambar; i++)
        {
            contGambar.transform.GetChild(i).GetComponent<Image>().color = new Color(1f, 1f, 1f, 1);
            contGambar.transform.GetChild(i).gameObject.SetActive(false);
        }
    }

    void getSoal() {
        for (int i = 0; i < totGambar; i++)
        {
            contGambar.transform.GetChild(i).gameObject.SetActive(true);
            contGambar.transform.GetChild(i).GetComponent<SoalS>().init();
        }
    }

    /// <summary>
    /// Accepts a button number only while the round is running. A match dims the current image to
    /// half opacity and moves on. A mismatch costs 3 seconds, ends the streak and deals a new row
    /// of the same length.
    /// </summary>
    public void jawab(int jawabnNya) {
        if (!isGameKelar && !isGamePause) {
            int jawab = contGambar.transform.GetChild(gambarKe).GetComponent<SoalS>().gambarKe;
            if (jawabnNya == jawab)
            {
                SoundManager.playSound("TEL" + jawabnNya);
                contGambar.transform.GetChild(gambarKe).GetComponent<Image>().color = new Color(1f, 1f, 1f, 0.5f);
                gambarKe++;
                LogS.instance.displayLog("\nBener, gambarKe: " + gambarKe + ", totGambar: "+totGambar);
                // Row finished: 3 seconds are added (fungsiTimer clamps them), score is added, and
                // the bus moves 1 unit toward negative z over 0.25 s with a particle burst before
                // a new row is dealt.
                if (gambarKe == totGambar)
                {
                    SoundManager.playSound("MOVE");
                    currTime += 3;
                    bonusSkor++;
                    fungsiTambahSkor();
                    busesObj[noPemain].transform.DOMove(new Vector3(busesObj[noPemain].transform.position.x, busesObj[noPemain].transform.position.y, busesObj[noPemain].transform.position.z - 1), 0.25f).OnComplete(kelarAnimMove);
                    busesObj[noPemain].transform.GetChild(1).GetComponent<ParticleSystem>().time = 0f;
                    busesObj[noPemain].transform.GetChild(1).GetComponent<ParticleSystem>().Play();
                    soalKe++;
                    // Length grows after every second row. Starting at 3, it becomes 4 after row 2
                    // and 5 after row 4, and it stops at 9 after row 12. It changes before
                    // refreshSoal, so the new length is what gets reset and shown.
                    if (soalKe % 2 == 0)
                    {
                        totGambar++;
                        if (totGambar > maxtotGambar)
                        {
                            totGambar = maxtotGambar;
                        }
                    }

                    refreshSoal();
                    getSoal();
                }
            }
            else
            {
                LogS.instance.displayLog("\nSalah");
                SoundManager.playSound("SALAH");
                currTime -= 3;
                bonusSkor = 0;
                refreshSoal();
                getSoal();
            }
        }
    }

    /// <summary>
    /// Runs when the move tween completes, so the z that is sent is the final one, e.g. "M0,-5".
    /// </summary>
    void kelarAnimMove() {
        GplusMultiS.Instance.BroadCastPosPemain("M" + noPemain + "," + busesObj[noPemain].transform.position.z);
    }

    /// <summary>
    /// Each row scores 1, plus the whole streak once the streak is above 2. Streaks of 1 and 2 give
    /// +1, a streak of 3 gives +4 and a streak of 4 gives +5. The +N text slides, and then
    /// fungsiAnimSkorKelar clears it and puts it back.
    /// </summary>
    void fungsiTambahSkor() {
        int tambahSkor = 0;
        if (bonusSkor > 2)
        {
            tambahSkor = bonusSkor;
        }

        skorAnimT.text = "+" + (1 + tambahSkor).ToString();
        skorAnimT.rectTransform.DOAnchorPos(new Vector2(65, 50), 0.5f).OnComplete(fungsiAnimSkorKelar);

        skor = skor + 1 + tambahSkor;
        skorT.text = skor.ToString();
    }

    void fungsiAnimSkorKelar()
    {
        skorAnimT.text = string.Empty;
        skorAnimT.rectTransform.anchoredPosition = new Vector2(65, 14);

    }

    // Update is called once per frame
    void Update()
    {
        if (!isGameKelar && !isGamePause)
        {
            fungsiTimer();
            // Two road segments leapfrog. When the bus passes the marker of the segment further
            // toward negative z, the other segment moves 12 units beyond it. For example, with
            // segments at 0 and -12, passing the marker of the one at -12 moves the other to -24.
            if (busesObj[noPemain].transform.position.z <= contEnvi.transform.GetChild(1).GetChild(0).position.z
                && contEnvi.transform.GetChild(1).position.z < contEnvi.transform.GetChild(0).position.z)
            {
                contEnvi.transform.GetChild(0).position = new Vector3(contEnvi.transform.GetChild(0).position.x, contEnvi.transform.GetChild(0).position.y, contEnvi.transform.GetChild(1).position.z - 12f);
            }
            else if (busesObj[noPemain].transform.position.z <= contEnvi.transform.GetChild(0).GetChild(0).position.z
                && contEnvi.transform.GetChild(0).position.z < contEnvi.transform.GetChild(1).position.z)
            {
                contEnvi.transform.GetChild(1).position = new Vector3(contEnvi.transform.GetChild(1).position.x, contEnvi.transform.GetChild(1).position.y, contEnvi.transform.GetChild(0).position.z - 12f);
            }
        }
    }

    void fungsiTimer() {
        currTime -= Time.deltaTime;
        if (currTime > maxTime) {
            currTime = maxTime;
        }
        // Below zero the round ends. isGameKelar stops Update from calling this again, so this
        // branch runs once.
        if (currTime < 0)
        {
            LogS.instance.displayLog("\nkelar game");
            isGameKelar = true;
            showResult();
        }
        timerbar.fillAmount = currTime / maxTime;
    }


    /// <summary>
    /// Applies another player's reported position: bus ke tweens to the absolute z jarakZ over 0.25
    /// s with the same particle burst.
    /// </summary>
    public void MoveBus(int ke,float jarakZ) {
        busesObj[ke].transform.DOMove(new Vector3(busesObj[ke].transform.position.x, busesObj[ke].transform.position.y, jarakZ), 0.25f);
        busesObj[ke].transform.GetChild(1).GetComponent<ParticleSystem>().time = 0f;
        busesObj[ke].transform.GetChild(1).GetComponent<ParticleSystem>().Play();
    }

    /// <summary>
    /// Plays the effect on child 4 of the bus whose participant id matches idP; the bus object
    /// stays in the scene.
    /// </summary>
    public void DestroyBus(string idP) {
        
        for (int i = 0; i < idPemain.Length; i++)
        {
            if (idPemain[i] == idP)
            {
                busesObj[i].transform.GetChild(4).GetComponent<ParticleSystem>().time = 0f;
                busesObj[i].transform.GetChild(4).GetComponent<ParticleSystem>().Play();
            }
        }
    }

    public void showResult() {
        canvasResult.SetActive(true);
        canvasResult.GetComponent<ResultS>().init(skor);
    }

    public void closeCanvasAds() {
        canvasAds.SetActive(false);
    }

    public void showRewardedAds()
    {
        AdsManager.instance.ShowRewardedAd();
    }

    public void hasilAds(bool hasil) {
        if (hasil) {
            closeCanvasAds();
            showResult();
        }
    }

    public void clickPause()
    {
        // Ignored while already paused, which includes the loading and countdown phases.
        if (!isGamePause) {
            SoundManager.playSound("CLICK");
            isGamePause = true;
            canvasPause.SetActive(true);
        }
    }

    public void returnGame() {
        isGamePause = false;
        canvasPause.SetActive(false);
    }

    public void backToMenu() {
        SceneManager.LoadScene("MenuS");
    }

    /// <summary>
    /// Ends the round without a result and shows the notice panel. isGameKelar blocks any further
    /// answers and timer updates.
    /// </summary>
    public void LeftGameError() {
        isGameKelar = true;
        canvasNotif.SetActive(true);
    }
}
