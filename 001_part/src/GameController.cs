/*
 * Ensures a menu manager exists: CreateMenuManager returns the object tagged as the menu
 * controller. Only when none is found does it instantiate the menuManager prefab and rename it;
 * with createOnStart set, this runs in Start.
 */
using UnityEngine;

public class GameController : MonoBehaviour
{
    private const string MENU_MANAGER_PREFAB_NAME = "pb_menu_manager_pf";

    public GameObject menuManager;
    public bool createOnStart = true;

    void Start()
    {
        if (createOnStart)
        {
            this.CreateMenuManager();
        }
    }

    public GameObject CreateMenuManager()
    {
        GameObject menuController = GameObject.FindGameObjectWithTag(Definitions.MENU_CONTROLLER_TAG);
        if (menuController == null)
        {
            menuController = GameObject.Instantiate(this.menuManager) as GameObject;
            menuController.name = MENU_MANAGER_PREFAB_NAME;
        }
        return menuController;
    }
}
