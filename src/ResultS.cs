/*
 * Shows the end-of-game screen and records its effects. SingleS.showResult passes the final score
 * to init. init compares that score with the best score saved in PlayerPrefs for the current game
 * mode, unlocks at most one bus, reports play-count achievements to Google Play Games and shows an
 * interstitial ad. bestSkor is set by init and read later by the leaderboard button, so init must
 * run before that button is used. The replay and home buttons leave a multiplayer room before
 * changing scene.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SocialPlatforms;
using UnityEngine.SceneManagement;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.Multiplayer;
using UnityEngine.Purchasing;

public class ResultS : MonoBehaviour {
	const string achievementUnlockableBus = GPGSIds.achievement_buy_1_bus;
	const string achievementPlay1Single = GPGSIds.achievement_play_1_single;
	const string achievementPlay5Single = GPGSIds.achievement_play_5_single;
	const string achievementPlay1Multiplayer = GPGSIds.achievement_play_1_multiplayer;
	const string achievementPlay5Multiplayer = GPGSIds.achievement_play_5_multiplayer;
	const string leaderboardSinglePlayer = GPGSIds.leaderboard_single;
	const string leaderboardMultiplayer = GPGSIds.leaderboard_multiplayer;
	public Text skorT, bestSkorT;
	public GameObject TsubmitLeaderboard;
	/// <summary>
	/// Holds the larger of the stored best and this game's score once init has run.
	/// </summary>
	int  bestSkor;
	void Start(){
	}
	public void init(int skor){
		SoundManager.playSoundkelar ();
		skorT.text = skor.ToString ();
		// Best scores are kept per game mode under "bestSkor" followed by the mode number, so
		// single and multiplayer records stay separate. A missing key counts as 0, so any positive
		// first score becomes a new best.
		if (PlayerPrefs.HasKey ("bestSkor" + GlobalVarS.GameMode)) {
			bestSkor = PlayerPrefs.GetInt ("bestSkor" + GlobalVarS.GameMode);
		} else {
			bestSkor = 0; 
		}
		// Only a strictly greater score replaces the best. A tie shows the plain "Best:" text and
		// hides the submit button.
		if (skor > bestSkor) {
			SoundManager.playSound ("BEST");
			bestSkor = skor;
			PlayerPrefs.SetInt ("bestSkor"+GlobalVarS.GameMode.ToString(), bestSkor);
			PlayerPrefs.Save ();
			bestSkorT.text = "Best!, submit";
			TsubmitLeaderboard.SetActive (true);
		} else {
			bestSkorT.text = "Best: "+bestSkor;
			TsubmitLeaderboard.SetActive (false);
		}
		cekUnlockedBus (skor);
		cekAch ();
		AdsManager.instance.ShowInters ();
	}
	/// <summary>
	/// The else-if chain checks only the highest tier the score passes, so one game unlocks at most
	/// one bus. A score of 120 fails the &gt;250 test, passes &gt;100, and unlocks bus 4 only.
	/// Lower buses stay locked if they were still locked. TotUnlocked rises only when the flag was
	/// still set, so a repeat score is not counted twice.
	/// </summary>
	private void cekUnlockedBus(int skor){ 
		if (skor > 250) {
			if (GlobalVarS.GetBool ("isLockBus5")) {
				GlobalVarS.TotUnlocked++;
				GlobalVarS.SetBool ("isLockBus5", false);
			}
		} else if(skor > 100){
			if (GlobalVarS.GetBool ("isLockBus4")) {
				GlobalVarS.TotUnlocked++;
				GlobalVarS.SetBool ("isLockBus4", false);
			}

		} else if(skor > 75){
			if (GlobalVarS.GetBool ("isLockBus3")) {
				GlobalVarS.TotUnlocked++;
				GlobalVarS.SetBool ("isLockBus3", false);
			}

		} else if(skor > 50){
			if (GlobalVarS.GetBool ("isLockBus2")) {
				GlobalVarS.TotUnlocked++;
				GlobalVarS.SetBool ("isLockBus2", false);
			}
		} else if(skor > 25){
			if (GlobalVarS.GetBool ("isLockBus1")) {
				GlobalVarS.TotUnlocked++;
				GlobalVarS.SetBool ("isLockBus1", false);
			}
		} 

		// The bus achievement is reported only while TotUnlocked equals 1, which is the game that
		// unlocks the first bus. The user is signed in first if needed. If sign-in fails, nothing
		// is reported.
		if (GlobalVarS.TotUnlocked == 1) {
			if (!Social.localUser.authenticated) {
				Social.localUser.Authenticate ((bool success) => {
					if (success) {

						Social.ReportProgress (achievementUnlockableBus, 100, (bool success3) => {
						});
					} else {
					}
				});
			} else {
				Social.ReportProgress (achievementUnlockableBus, 100, (bool success3) => {
				});
			}
		} 
	}
	/// <summary>
	/// Play counters rise only once the user is signed in, either already or through the
	/// Authenticate callback. If sign-in fails, the game is not counted. Mode 0 counts single
	/// games, and any other mode counts multiplayer.
	/// </summary>
	private void cekAch(){
		if (GlobalVarS.GameMode == 0) {
			if (!Social.localUser.authenticated) {
				Social.localUser.Authenticate ((bool success) => {
					if (success) {
						GlobalVarS.TotPlaySingle++;
						if (GlobalVarS.TotPlaySingle == 1) {
							// The first game sets the one-game achievement straight to 100
							// percent. At the fifth game, the five-game achievement is incremented
							// by one step.
							Social.ReportProgress (achievementPlay1Single, 100, (bool success3) => {
							});
						}else if (GlobalVarS.TotPlaySingle == 5) {
							PlayGamesPlatform.Instance.IncrementAchievement (achievementPlay5Single, 1, (bool success2) => {
							});
						}
						
					} else {

					}
				});
			} else {
				GlobalVarS.TotPlaySingle++;
				if (GlobalVarS.TotPlaySingle == 1) {
					Social.ReportProgress (achievementPlay1Single, 100, (bool success3) => {
					});
				}else if (GlobalVarS.TotPlaySingle == 5) {
					PlayGamesPlatform.Instance.IncrementAchievement (achievementPlay5Single, 1, (bool success2) => {
					});
				}
			}

		} else {
			if (!Social.localUser.authenticated) {
				Social.localUser.Authenticate ((bool success) => {
					if (success) {
						GlobalVarS.TotPlayMulti++;
						if (GlobalVarS.TotPlayMulti == 1) {
							Social.ReportProgress (achievementPlay1Multiplayer, 100, (bool success3) => {
							});
						}else if (GlobalVarS.TotPlayMulti == 5) {
							PlayGamesPlatform.Instance.IncrementAchievement (achievementPlay5Multiplayer, 1, (bool success2) => {
							});
						}
						
					} else {

					}
				});
			} else {
				GlobalVarS.TotPlayMulti++;
				if (GlobalVarS.TotPlayMulti == 1) {
					Social.ReportProgress (achievementPlay1Multiplayer, 100, (bool success3) => {
					});
				}else if (GlobalVarS.TotPlayMulti == 5) {
					PlayGamesPlatform.Instance.IncrementAchievement (achievementPlay5Multiplayer, 1, (bool success2) => {
					});
				}
			}
		}
	}
	/// <summary>
	/// Multiplayer replay leaves the real-time room before loading the multiplayer scene.
	/// Single-player replay reloads the single scene directly.
	/// </summary>
	public void clickReplay(){
		SoundManager.playSound ("CLICK");
		SoundManager.playSound ("BGM");
		if (GlobalVarS.GameMode == 0) {
			SceneManager.LoadScene ("SingleS");
		} else {
			PlayGamesPlatform.Instance.RealTime.LeaveRoom();
			SceneManager.LoadScene ("MultiS");
		}
	}
	public void clickHome(){
		SoundManager.playSound ("CLICK");
		SoundManager.playSound ("BGM");
		if (GlobalVarS.GameMode == 0) {
			SceneManager.LoadScene ("MenuS");
		}else {
			// In multiplayer no scene is loaded here; leaving is handed to
			// GplusMultiS.Instance.LeftRoom.
			GplusMultiS.Instance.LeftRoom();
		}
		
	}
	/// <summary>
	/// Submits bestSkor, not necessarily this game's score, to the current mode's leaderboard,
	/// signing in first when needed. The leaderboard UI opens only after the score report succeeds.
	/// </summary>
	public void clickSubmitToLeaderBoard(){
		SoundManager.playSound ("CLICK");
		if (GlobalVarS.GameMode == 0) {
			if (!Social.localUser.authenticated) {
				Social.localUser.Authenticate ((bool success) => {
					if (success) {
						Social.ReportScore (bestSkor, leaderboardSinglePlayer, success2 => {
							if (success2) {
								PlayGamesPlatform.Instance.ShowLeaderboardUI(leaderboardSinglePlayer);
							} else {
								
							}
						});
					} else {

					}
				});
			} else {
				Social.ReportScore (bestSkor, leaderboardSinglePlayer, success2 => {
					if (success2) {
						PlayGamesPlatform.Instance.ShowLeaderboardUI(leaderboardSinglePlayer);
					} else {

					}
				});
			}
		} else {
			if (!Social.localUser.authenticated) {
				Social.localUser.Authenticate ((bool success) => {
					if (success) {
						Social.ReportScore (bestSkor, leaderboardMultiplayer, success2 => {
							if (success2) {
								PlayGamesPlatform.Instance.ShowLeaderboardUI(leaderboardMultiplayer);
							} else {
							}
						});
					} else {

					}
				});
			} else {
				Social.ReportScore (bestSkor, leaderboardMultiplayer, success2 => {
					if (success2) {
						PlayGamesPlatform.Instance.ShowLeaderboardUI(leaderboardMultiplayer);
					} else {
					}
				});
			}
		}
	}
}
