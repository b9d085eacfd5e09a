/*
 * Chooses a store-specific PurchasesManager at startup and exposes it through the static
 * Singleton. The first instance to wake survives scene loads. It instantiates the prefab for the
 * current target platform, takes that prefab's PurchasesManager component and parents it under
 * itself. Later instances remove their own component.
 */
using UnityEngine;

public class InAppPurchasesManager : MonoBehaviour {
    /// <summary>
    /// Each prefab must carry the component type that its factory method looks up.
    /// </summary>
    public GameObject iosPurchaseManager;
    public GameObject androidPurchaseManager;
    public GameObject dummyPurchaseManager;
    public GameObject googlePlayPurchaseManager;
    public GameObject amazonInAppPurchasesManager;

    private static PurchasesManager _singleton;

    /// <summary>
    /// Stays null until the first instance's Awake has run, because this getter creates nothing.
    /// </summary>
    public static PurchasesManager Singleton {
        get {
            return _singleton;
        }
    }        

    void Awake()
    {
        if(_singleton == null) {
            // Unity applies this to the component's GameObject, and the manager parented below is
            // kept alive along with it.
            DontDestroyOnLoad(this);

            // Amazon and AmazonTV share the Amazon manager, and ValdeFen uses the Android one.
            switch(BuildDefinitions.CurrentTargetPlatform) {
            case BuildDefinitions.TargetPlatform.iOS:
                _singleton = MakeIphonePurchaseManager();
                break;
            case BuildDefinitions.TargetPlatform.Amazon:
            case BuildDefinitions.TargetPlatform.AmazonTV:
                _singleton = MakeAmazonPurchaseManager();
                break;
            case BuildDefinitions.TargetPlatform.ValdeFen:
                _singleton = MakeAndroidPurchaseManager();
                break;
            case BuildDefinitions.TargetPlatform.GooglePlay:
                _singleton = MakeGooglePlayPurchaseManager();
                break;
            }

            _singleton.transform.parent = transform;
        }
        else {
            // Removes only this component, not its GameObject.
            Destroy(this);
        }
    }

    private PurchasesManager MakeIphonePurchaseManager() {
        Debug.Log("MakeIphonePurchaseManager");
        GameObject newPurchaseManager = (GameObject) Instantiate(iosPurchaseManager);
        // Unity's GetComponent returns null when the instantiated prefab lacks the component.
        PurchasesManager tempPurchasesManager = newPurchaseManager.GetComponent<IphoneInAppPurchasesManager>();
        return tempPurchasesManager;
    }

    private PurchasesManager MakeAndroidPurchaseManager() {
        Debug.Log("MakeAndroidPurchaseManager");
        GameObject newPurchaseManager = (GameObject) Instantiate(androidPurchaseManager);
        PurchasesManager tempPurchasesManager = newPurchaseManager.GetComponent<AndroidInAppPurchasesManager>();
        return tempPurchasesManager;
    }
    
    private PurchasesManager MakeGooglePlayPurchaseManager() {
        Debug.Log("MakeGooglePlayPurchaseManager");
        GameObject newPurchaseManager = (GameObject) Instantiate(googlePlayPurchaseManager);
        PurchasesManager tempPurchasesManager = newPurchaseManager.GetComponent<GooglePlayAppPurchasesManager>();
        return tempPurchasesManager;
    }

    private PurchasesManager MakeAmazonPurchaseManager() {
        Debug.Log("MakeAmazonyPurchaseManager");
        GameObject newPurchaseManager = (GameObject) Instantiate(amazonInAppPurchasesManager);
        PurchasesManager tempPurchasesManager = newPurchaseManager.GetComponent<AmazonInAppPurchasesManager>();
        return tempPurchasesManager;
    }

    private PurchasesManager MakeDummyPurchaseManager() {
        GameObject newPurchaseManager = (GameObject) Instantiate(dummyPurchaseManager);
        PurchasesManager tempPurchasesManager = newPurchaseManager.GetComponent<DummyInAppPurchasesManager>();
        return tempPurchasesManager;
    }
}
