using UnityEngine;

public class PromptManager : MonoBehaviour {
	public GameObject promptToClose;
	public GameObject promptChildObjects;
	public EscapeHandler escapeHandler;

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		// Escape is left to EscapeHandler, so this check does nothing.
		if (promptChildObjects.activeSelf && Input.GetKeyDown(KeyCode.Escape)) {
			//handled by escape handler now
		}
	}

	public void OnClickOutsideMenu() {
		promptToClose.SetActive(false);
	}
}
