/*
 * Lets the player browse buses, showing one child of buses at a time with its name and, if locked,
 * the score it needs. Only an unlocked bus can be confirmed back to MenuS. iniAwal must run first
 * to fill the arrays that every other method indexes.
 */
using UnityEngine;
using UnityEngine.UI;

public class SelectS : MonoBehaviour {
	public MenuS menuS;
	public GameObject buses;
	public Text namaBusT, infoT;
	/// <summary>
	/// ke is the bus on show. keTemp is the one shown before, so fShowBus can hide it.
	/// </summary>
	int ke, keTemp;
	string[] arrNamaBus;
	bool[] arrLockBus;
	string[] arrNeedUnlockBus;
	public void iniAwal(){
		initNamaBus ();
		initLockBus ();
		initNeedUnlockBus ();
		fShowBus ();
	}
	private void initNamaBus(){
		arrNamaBus = new string[buses.transform.childCount];
		arrNamaBus [0] = "Al-Barokah";
		arrNamaBus [1] = "Harapan Jaya";
		arrNamaBus [2] = "yasmin";
		arrNamaBus [3] = "Futura";
		arrNamaBus [4] = "Fuso";
		arrNamaBus [5] = "Dyna";
	}
	/// <summary>
	/// Bus 0 is unlocked by default; every other bus reads its lock state from GlobalVarS.
	/// </summary>
	private void initLockBus(){
		arrLockBus = new bool[buses.transform.childCount];
		arrLockBus [0] = false;
		for (int i = 1; i < buses.transform.childCount; i++) {
			arrLockBus [i] = GlobalVarS.isLockBus (i);
			Debug.Log (arrLockBus [i]);
		}
	}
	/// <summary>
	/// These hint texts mirror the score tiers in ResultS.cekUnlockedBus.
	/// </summary>
	private void initNeedUnlockBus(){
		arrNeedUnlockBus = new string[buses.transform.childCount];
		arrNeedUnlockBus [0] = string.Empty;
		arrNeedUnlockBus [1] = "Get score > 25";
		arrNeedUnlockBus [2] = "Get score > 50";
		arrNeedUnlockBus [3] = "Get score > 75";
		arrNeedUnlockBus [4] = "Get score > 100";
		arrNeedUnlockBus [5] = "Get score > 250";
	}
	private void fShowBus(){
		namaBusT.text = arrNamaBus [ke];

		buses.transform.GetChild (keTemp).gameObject.SetActive (false);
		buses.transform.GetChild (ke).gameObject.SetActive (true);
		if (arrLockBus [ke]) {
			infoT.text = arrNeedUnlockBus [ke];
		} else {
			infoT.text = string.Empty;
		}
		keTemp = ke;

	}
	public void clickClose(){
		// A locked bus cannot be chosen, so pressing close while it is shown leaves the panel
		// open.
		if (!arrLockBus [ke]) {
			menuS.clickCloseSelect ();
			menuS.changeBus (ke);
		}	
	}
	public void clickNext(){
		SoundManager.playSound ("CLICK");
		// The index stops at both ends, so Next on the last bus just redraws it.
		if (ke < buses.transform.childCount - 1) {
			ke++;
		}
		fShowBus ();
	}
	public void clickPrev(){
		SoundManager.playSound ("CLICK");
		if (ke > 0) {
			ke--;
		}
		fShowBus ();
	}
}
