/*
 * Language picker: each Select method stores a SystemLanguage name as a string in the lang field
 * of the confirm dialog's DialogConfirmLanguage, shows that dialog and hides this one. No language
 * is applied here; the choice reaches the confirm dialog only through that lang field.
 */
using UnityEngine;

public class LanguageDialogController : MonoBehaviour
{
	public GameObject dialogConfirm;
	public void SelectEnglish()
	{
		// lang is written before SetActive, so the value is already in place when the confirm
		// dialog's object becomes active. The stored string is the enum name, for example English.
		this.dialogConfirm.GetComponent<DialogConfirmLanguage>().lang = SystemLanguage.English.ToString();
		this.dialogConfirm.SetActive(true);
		this.CloseDialog();
	}
	public void SelectEspanol()
	{
		this.dialogConfirm.GetComponent<DialogConfirmLanguage>().lang = SystemLanguage.Spanish.ToString();
		this.dialogConfirm.SetActive(true);
		this.CloseDialog();
	}
	public void SelectPortuge()
	{
		this.dialogConfirm.GetComponent<DialogConfirmLanguage>().lang = SystemLanguage.Portuguese.ToString();
		this.dialogConfirm.SetActive(true);
		this.CloseDialog();
	}
	public void SelectChinese()
	{
		this.dialogConfirm.GetComponent<DialogConfirmLanguage>().lang = SystemLanguage.Chinese.ToString();
		this.dialogConfirm.SetActive(true);
		this.CloseDialog();
	}
	public void SelectIndonesia()
	{
		this.dialogConfirm.GetComponent<DialogConfirmLanguage>().lang = SystemLanguage.Indonesian.ToString();
		this.dialogConfirm.SetActive(true);
		this.CloseDialog();
	}
	public void SelectThaiLand()
	{
		this.dialogConfirm.GetComponent<DialogConfirmLanguage>().lang = SystemLanguage.Thai.ToString();
		this.dialogConfirm.SetActive(true);
		this.CloseDialog();
	}
	public void SelectVietNam()
	{
		this.dialogConfirm.GetComponent<DialogConfirmLanguage>().lang = SystemLanguage.Vietnamese.ToString();
		this.dialogConfirm.SetActive(true);
		this.CloseDialog();
	}
	public void SelectKorean()
	{
		this.dialogConfirm.GetComponent<DialogConfirmLanguage>().lang = SystemLanguage.Korean.ToString();
		this.dialogConfirm.SetActive(true);
		this.CloseDialog();
	}
	public void SelectJapan()
	{
		this.dialogConfirm.GetComponent<DialogConfirmLanguage>().lang = SystemLanguage.Japanese.ToString();
		this.dialogConfirm.SetActive(true);
		this.CloseDialog();
	}
	public void CloseDialog()
	{
		// Only deactivates the object rather than destroying it, so the picker can be shown again
		// later.
		base.gameObject.SetActive(false);
	}
}
