/*
 * Runs a single-player round. After a 3-2-1 countdown, a row of pictures appears, and the player
 * must answer them in order through jawab. Finishing a row adds score and time and moves the bus
 * forward. A mistake costs time and resets the streak. Update drains the timer and leapfrogs two
 * road segments ahead of the bus. When time runs out, one ad-funded continue may be offered before
 * ResultS shows the score. isGamePause and isGameKelar gate all timing and input.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using DG.Tweening;

public class SingleS : MonoBehaviour {
	public static SingleS instance;	
	public GameObject canvasPause, canvasAds,canvasResult;
	public Text countT;
	public Image timerbar;
	public Text skorT, skorAnimT;
	public GameObject contGambar, contEnvi, cam, busObj;
	/// <summary>
	/// Rows index contGambar children up to totGambar - 1, so it needs at least maxtotGambar
	/// children.
	/// </summary>
	int soalKe,gambarKe,totGambar = 3, maxtotGambar = 9;
	float maxTime = 10f, currTime;
	bool isGameKelar = false, isGamePause = false;
	int skor = 0, bonusSkor = 0;
	bool isSudahContinue = false;
	void Awake(){
		instance = this;
	}
	void Start(){
		DOTween.Init (false, true, LogBehaviour.ErrorsOnly);
		SoundManager.reduceBgSound ();
		soalKe = 0;
		totGambar = 3;
		currTime = maxTime;
		isGameKelar = false;
		// Starting paused keeps the timer still during the countdown, which unpauses about four
		// seconds later after showing the first row.
		isGamePause = true;
		createBus ();
		StartCoroutine (countDown ());
	}
	IEnumerator countDown () {

		//3
		countT.text = "3";
		countT.GetComponent<RectTransform>().localScale = new Vector3(0,0,0);
		countT.GetComponent<RectTransform>().DOScale(new Vector3(1,1,1), 0.9f).SetEase(Ease.OutBounce, 10f, 5f);
		yield return new WaitForSeconds(1.0f);



		//2
		countT.text = "2";
		countT.GetComponent<RectTransform>().localScale = new Vector3(0,0,0);
		countT.GetComponent<RectTransform>().DOScale(new Vector3(1,1,1), 0.9f).SetEase(Ease.OutBounce, 10f, 5f);
		yield return new WaitForSeconds(1.0f);

		//1
		countT.text = "1";
		countT.GetComponent<RectTransform>().localScale = new Vector3(0, 0,0);
		countT.GetComponent<RectTransform>().DOScale(new Vector3(1,1,1), 0.9f).SetEase(Ease.OutBounce, 10f, 5f);
		yield return new WaitForSeconds(1.0f);

		//GO
		countT.text = string.Empty;
		countT.GetComponent<RectTransform>().localScale = new Vector3(0, 0,0);
		countT.GetComponent<RectTransform>().DOScale(new Vector3(1,1,1), 0.9f).SetEase(Ease.OutBounce, 10f, 5f);
		yield return new WaitForSeconds(1.0f);
		getSoal ();
		isGamePause = false;
	}
	void createBus(){
		busObj = Instantiate (Resources.Load ("bus/Bis" + GlobalVarS.BusKe), 
			new Vector3 (-0.74f, 0, contEnvi.transform.GetChild (0).GetChild (0).position.z), 
			Quaternion.identity) as GameObject;
		cam.GetComponent<CameraFollow> ().init (busObj);
	}
	void refreshSoal(){
		gambarKe = 0;
		for (int i = 0; i < totGambar; i++) {
			contGambar.transform.GetChild (i).GetComponent<Image>().color = new Color (1, 1, 1, 1);
			contGambar.transform.GetChild (i).gameObject.SetActive (false);	
		}
	}
	void getSoal(){
		for (int i = 0; i < totGambar; i++) {
			contGambar.transform.GetChild (i).gameObject.SetActive (true);	
			contGambar.transform.GetChild (i).GetComponent<SoalS> ().init ();
		}
	}
	public void jawab(int jawabnNya){
		if (!isGameKelar) {
			// Each SoalS holds the index of the picture it shows. The answer must match the
			// picture at position gambarKe, so pictures are answered in child order.
			int jwbku = contGambar.transform.GetChild (gambarKe).GetComponent<SoalS> ().gambarKe;
			if (jawabnNya == jwbku) {
				SoundManager.playSound ("TEL" + jawabnNya);
				contGambar.transform.GetChild (gambarKe).GetComponent<Image>().color = new Color (1, 1, 1, 0.5f);
				gambarKe++;
				Debug.Log ("Bener, gambarKe: " + gambarKe + ", totGambar: " + totGambar);
				// A complete row adds 3 seconds to the timer, extends the streak, scores, and
				// moves the bus 1 unit toward negative z.
				if (gambarKe == totGambar) {
					SoundManager.playSound ("MOVE");
					currTime += 3f;
					bonusSkor++;
					fungsiTambahSkor ();
					busObj.transform.DOMove (new Vector3 (busObj.transform.position.x, busObj.transform.position.y, busObj.transform.position.z - 1f), 0.25f);
					soalKe++;
					// Every second finished row adds one picture. Rows go 3, 3, 4, 4, 5 and so on,
					// up to the cap of 9.
					if (soalKe % 2 == 0) {
						totGambar++;
						if (totGambar > maxtotGambar) {
							totGambar = maxtotGambar;
						}
					}
					refreshSoal ();
					getSoal ();
				}
			} else {
				Debug.Log ("Salah");
				SoundManager.playSound ("SALAH");
				currTime -= 3f;
				bonusSkor = 0;
				refreshSoal ();
				getSoal ();
			}
		}
	}
	void fungsiTambahSkor(){
		int bonuzku = 0;
		// The streak only pays once it passes 2. A streak of 1 or 2 gives +1, and a streak of 3
		// gives +4.
		if (bonusSkor > 2) {
			bonuzku = bonusSkor;
		}
		skorAnimT.text = "+" + (1 + bonuzku);
		skorAnimT.rectTransform.DOAnchorPos (new Vector2 (65, 50), 0.5f).OnComplete(fungsiAnimSkorKelar);
		skor += (1+bonuzku);
		skorT.text = skor.ToString ();
	}
	void fungsiAnimSkorKelar(){
		skorAnimT.text = string.Empty;
		skorAnimT.rectTransform.anchoredPosition = new Vector2 (65, 14);
	}
	void Update(){
		if (!isGameKelar && !isGamePause) {
			fungsiTimer ();
			// The bus travels toward negative z. Once it passes the marker in segment 1 while
			// segment 1 lies ahead, segment 0 jumps to 12 units beyond it. The else branch does
			// the reverse, so road keeps appearing in front.
			if (busObj.transform.position.z <= contEnvi.transform.GetChild (1).GetChild (0).position.z
				&& contEnvi.transform.GetChild (1).position.z < contEnvi.transform.GetChild (0).position.z) {
				float zz = contEnvi.transform.GetChild (1).position.z - 12;
				contEnvi.transform.GetChild (0).position = new Vector3 (contEnvi.transform.GetChild (0).position.x, contEnvi.transform.GetChild (0).position.y, zz);
			} else if (busObj.transform.position.z <= contEnvi.transform.GetChild (0).GetChild (0).position.z) {
				if (contEnvi.transform.GetChild (0).position.z < contEnvi.transform.GetChild (1).position.z) {
					float zz = contEnvi.transform.GetChild (0).position.z - 12;
					contEnvi.transform.GetChild (1).position = new Vector3 (contEnvi.transform.GetChild (1).position.x, contEnvi.transform.GetChild (1).position.y, zz);
				}
			}
		}

	}
	void fungsiTimer(){
		currTime -= Time.deltaTime;
		// Caps the time so the +3 bonus cannot push it past 10 seconds.
		if (currTime > maxTime) {
			currTime = maxTime;
		}
		if (currTime < 0) {
			Debug.Log ("kelar game");
			isGameKelar = true;
			// Setting isGameKelar stops Update from calling this again, so this block runs once
			// per timeout. A continue is offered only if none was used and an ad is ready.
			if (!isSudahContinue) {
				if (AdsManager.instance.cekAds ()) {
					canvasAds.SetActive (true);
				} else {
					showResult ();
				}
				
			} else {
				showResult ();
			}

		}
		timerbar.fillAmount = currTime / maxTime;
	}
	public void showResult(){
		canvasResult.SetActive (true);
		canvasResult.GetComponent<ResultS> ().init (skor);
	}
	public void closeCanvasAds(){
		canvasAds.SetActive (false);
	}
	public void showRewardedAds(){
		AdsManager.instance.ShowRewardedAd ();
	}
	public void hasilAds(){
		// Resumes with a full timer and marks the single continue as spent.
		isSudahContinue = true;
		closeCanvasAds ();
		currTime = maxTime;
		isGameKelar = false;
		isGamePause = false;
	}
	public void clickPause(){
		if (!isGamePause) {
			SoundManager.playSound ("CLICK");
			isGamePause = true;
			canvasPause.SetActive (true);
		}
	}
	public void returnGame(){
		isGamePause = false;
		canvasPause.SetActive (false);
	}

}
