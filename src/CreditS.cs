/*
 * Credits panel buttons: closing hands control back to MenuS, and the music credit opens an
 * external page.
 */
using UnityEngine;

public class CreditS : MonoBehaviour
{
    public MenuS menuS;
    public void clickClose() {
        menuS.clickCloseCredit();
    }

    public void clickBGMAuthor() {
        SoundManager.playSound("CLICK");
        Application.OpenURL("https://music.example/bgm-artist");
    }

}
