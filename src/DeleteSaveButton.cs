/*
 * Hands this save slot and the scene's save manager to the shared delete-confirmation prompt, then
 * shows it.
 */
using UnityEngine;
using Utage;
using UnityEngine.UI;

public class DeleteSaveButton : MonoBehaviour {
	public UtageUguiSaveLoadItem utageSaveItem;
	public SaveLoadItem saveLoad;
	private DeleteSavePrompt deleteSavePrompt;
	private AdvSaveManager saveManager;

	void Start() {
		saveManager = FindObjectOfType<AdvSaveManager>();
		// GameObject.Find only sees active objects, so the object named DeleteSavePrompt must be
		// active when Start runs.
		deleteSavePrompt = GameObject.Find("DeleteSavePrompt").GetComponent<DeleteSavePrompt>();
	}

	public void MouseClick() {
		deleteSavePrompt.InitializePrompt(utageSaveItem,saveLoad,saveManager);
		deleteSavePrompt.gameObject.SetActive(true);
	}

}
