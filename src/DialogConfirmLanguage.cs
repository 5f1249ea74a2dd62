using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Asks the player to confirm the language picked in LanguageDialogController, which sets lang (a
/// SystemLanguage name) and shows this dialog. Confirming saves the choice and reloads the scene, so
/// the hub starts again in the new language and its flag (SelectMapController.CheckFlag, run in
/// Start) shows it. Cancelling only hides the dialog.
/// </summary>
public class DialogConfirmLanguage : MonoBehaviour
{
    public string lang;

    void OnclickOk()
    {
        AudioController.Instance.SoundButtonAll();
        GameManager._languageSave = lang;
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
    }

    void OnclickCancel()
    {
        AudioController.Instance.SoundButtonAll();
        gameObject.SetActive(false);
    }
}
