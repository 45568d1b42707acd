/*
 * Confirmation dialog for deleting a save. InitializePrompt stores the slot and save manager,
 * shows the dialog and registers it with the escape handler. Yes deletes the stored slot's data
 * and blanks its display; No only hides the dialog.
 */
using UnityEngine;
using Utage;
using UnityEngine.UI;

public class DeleteSavePrompt : MonoBehaviour {
	public EscapeHandler escapeHandler;
	public GameObject childObjects;
	public GameObject outsidePrompt;

	private UtageUguiSaveLoadItem utageSaveItem;
	private SaveLoadItem saveLoad;
	private AdvSaveManager saveManager;

	/// <summary>
	/// ClickYes relies on the three fields set here, so this must run before the dialog can be
	/// answered.
	/// </summary>
	public void InitializePrompt(UtageUguiSaveLoadItem utageSaveItem,SaveLoadItem saveLoad,AdvSaveManager saveManager) {
		this.utageSaveItem = utageSaveItem;
		this.saveLoad = saveLoad;
		this.saveManager = saveManager;
		childObjects.SetActive(true);
		outsidePrompt.SetActive(true);
		escapeHandler.DeleteSavePromptOpened(this);
	}

	public void ClickYes() {
		DeleteSave();
		escapeHandler.PromptClosed();
	}

	public void ClickNo() {
		childObjects.SetActive(false);
		outsidePrompt.SetActive(false);
		escapeHandler.PromptClosed();
	}

	private void DeleteSave() {
		saveManager.DeleteSaveData(utageSaveItem.Data);
		childObjects.SetActive(false);
		outsidePrompt.SetActive(false);
		saveLoad.ClearSave();
	}
}
