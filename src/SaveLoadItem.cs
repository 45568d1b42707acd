/*
 * Drives the look of one save/load slot. On Start it treats the menu as being in save mode when an
 * active object named Save exists. In load mode it shows a half-transparent delete button on
 * filled slots. It turns the Auto slot into a fixed auto-save image with no delete button.
 * Hovering swaps the slot picture for a hover image in save mode, or raises the delete button to
 * full opacity in load mode. ClearSave blanks the slot after DeleteSavePrompt removes its data.
 */
using UnityEngine;
using Utage;
using UnityEngine.UI;

public class SaveLoadItem : MonoBehaviour {
	public Texture screenshot;
	public Texture emptySlot;
	public Texture autoSaveSlot;
	public Sprite hoverSprite;
	public GameObject deleteSaveButton;
	public UguiNovelText messageText;
	public Text saveNumberText;
	public RawImage captureImage;
	public Text dateText;
	public ScrollRect rect;
	/// <summary>
	/// Cleared by MouseClicked so that the exit after a click keeps the hover image; MouseExited
	/// sets it back to true.
	/// </summary>
	private bool changeImageOnExit = true;

	private bool isAutoSave = false;
	private bool isSave = false;

	private UtageUguiSaveLoadItem utageSaveLoad;

	void Start() {
		GameObject save = GameObject.Find("Save");

		if (save != null && save.activeSelf) {
			isSave = true;
		}

		utageSaveLoad = this.GetComponent<UtageUguiSaveLoadItem>();

		if (!isSave && utageSaveLoad.Data.IsSaved) {
			deleteSaveButton.SetActive(true);
			Color deleteButtonColor = deleteSaveButton.GetComponent<Image>().color;
			deleteSaveButton.GetComponent<Image>().color = new Color(deleteButtonColor.r, deleteButtonColor.g, deleteButtonColor.b, .5f);
		}

		// The slot is recognised as the auto-save only by its number label reading exactly Auto.
		if (saveNumberText.text.Equals("Auto")) {
			RawImage image = this.GetComponentInChildren<RawImage>();
			screenshot = autoSaveSlot;
			image.texture = autoSaveSlot;
			image.color = new Color(1,1,1,1);
			isAutoSave = true;
			deleteSaveButton.SetActive(false);
		}
	}

	public void MouseEntered() {
		if (!isAutoSave) {
			if (isSave) {
				RawImage image = this.GetComponentInChildren<RawImage>();
				// The current picture is kept so that MouseExited can put it back.
				screenshot = image.texture;
				image.texture = hoverSprite.texture;
			}
			if (utageSaveLoad.Data.IsSaved && !isSave) {
				Color deleteButtonColor = deleteSaveButton.GetComponent<Image>().color;
				deleteSaveButton.GetComponent<Image>().color = new Color(deleteButtonColor.r, deleteButtonColor.g, deleteButtonColor.b, 1);
			}
		}
	}

	public void MouseExited() {
		if (!isAutoSave) {
			if (isSave && changeImageOnExit && screenshot != null) {
				RawImage image = this.GetComponentInChildren<RawImage>();
				image.texture = screenshot;
			}
			changeImageOnExit = true;
			if (utageSaveLoad.Data.IsSaved && !isSave) {
				Color deleteButtonColor = deleteSaveButton.GetComponent<Image>().color;
				deleteSaveButton.GetComponent<Image>().color = new Color(deleteButtonColor.r, deleteButtonColor.g, deleteButtonColor.b, .5f);
			}
		}
	}

	public void MouseClicked() {
		changeImageOnExit = false;
	}

	public void ClearSave() {
		messageText.text = string.Empty;
		saveNumberText.text = string.Empty;
		dateText.text = string.Empty;
		captureImage.texture = emptySlot;
		deleteSaveButton.SetActive(false);
	}
}
