/*
 * Shows a random sprite from gambar and stores its index in gambarKe for SingleS.jawab.
 */
using UnityEngine;
using UnityEngine.UI;

public class SoalS : MonoBehaviour {
	public Sprite[] gambar;
	public int gambarKe;
	public void init () {
		int rand = Random.Range (0, gambar.Length);
		gambarKe = rand;
		GetComponent<Image> ().sprite = gambar [rand];
	}
}
