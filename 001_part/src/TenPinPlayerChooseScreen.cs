/*
 * Wires the back button to load the main menu scene and the ten-pin button to load the in-game
 * scene, using Application.LoadLevel with scene names from Definitions.
 */
using UnityEngine;

public class TenPinPlayerChooseScreen : MonoBehaviour {

    public FPLUIAnimatedButton backButton;
    public FPLUIAnimatedButton tenPinGameButton;

    public GameObject boostScreenPrefab;

    void Start () {
        CreateButtons();
	}
	
	private void CreateButtons(){
        backButton.OnClick += LoadEpisodesScene;
        tenPinGameButton.OnClick += LoadTenPinGame;
	}

    private void LoadEpisodesScene(FPLUIAnimatedButton sender){
		Application.LoadLevel(Definitions.MAIN_MENU_SCENE_NAME);
	}

    private void LoadTenPinGame(FPLUIAnimatedButton sender){
        Application.LoadLevel(Definitions.INGAME_SCENE_NAME);
    }
    

}
