/*
 * Confirmation dialog for saving over an occupied slot. InitializePrompt records the slot, shows
 * the dialog and registers with the escape handler. Yes saves into that slot through
 * UtageUguiSaveLoad; No hides the dialog and resets the slot's hover look.
 */
using UnityEngine;
using Utage;
using UnityEngine.UI;

public class OverwriteSavePrompt : MonoBehaviour {
	public EscapeHandler escapeHandler;
	public GameObject childObjects;
	public GameObject outsideMenu;
	public UtageUguiSaveLoad utageSaveLoad;

	private UtageUguiSaveLoadItem utageSaveItem;
	private SaveLoadItem saveLoad;
	private AdvSaveManager saveManager;

	public void InitializePrompt(UtageUguiSaveLoadItem utageSaveItem) {
		this.utageSaveItem = utageSaveItem;
		// SaveLoadItem must sit on the same object as the slot, because ClickNo calls MouseExited
		// on it.
		saveLoad = utageSaveItem.gameObject.GetComponent<SaveLoadItem>();
		childObjects.SetActive(true);
		outsideMenu.SetActive(true);
		escapeHandler.OverwriteSavePromptOpened(this);
	}

	public void ClickYes() {
		utageSaveLoad.SaveGameFromPrompt(utageSaveItem);
		childObjects.SetActive(false);
		outsideMenu.SetActive(false);
		escapeHandler.PromptClosed();
	}

	public void ClickNo() {
		childObjects.SetActive(false);
		outsideMenu.SetActive(false);
		escapeHandler.PromptClosed();
		saveLoad.MouseExited();
	}
}
