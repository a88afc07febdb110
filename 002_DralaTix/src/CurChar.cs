/*
 * A text element with a rect and fader; Fadeout hides it, then destroys its GameObject through the
 * Hide callback.
 */
using DralaTix.GameMisc;
using TMPro;
using UnityEngine;
public class CurChar : MonoBehaviour {
    public RectTransform RectT;
    public ShowHide Fader;
    public TextMeshProUGUI Text;

    public void Fadeout() {

        Fader.Hide(() => {
            Destroy(gameObject);
        });
    }
}
