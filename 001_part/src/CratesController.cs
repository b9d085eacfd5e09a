/*
 * Spawns crates on lane spots: random crates and a single tutorial crate tracked in a list, plus a
 * purchased crate tracked separately and credited back if the game ends with it unused. Each crate
 * is a randomly chosen prefab placed 3 units above a spot with a fixed tilt.
 */
using UnityEngine;
using System.Collections.Generic;

public class CratesController : MonoBehaviour
{
    private const int CRATE_TUTORIAL_SPOT = 22;
    private const int MAXIMUM_NUMBER_OF_TUTORIAL_CRATES = 1;

    public GameObject[] craterSpots;
    public GameObject[] cratersPrefabs;
    public GameObject crateAppearGFX;

    private GameObject _purchasedCrate;
    private Quaternion _crateRotation;
    private List<GameObject> _currentSpots = new List<GameObject>();
    private int _currentNumberOfTutorialCrates;

    private void Awake()
    {
        // Fixed tilt of 8° on x and 2° on z, shared by every spawned crate.
        _crateRotation = Quaternion.Euler(8f, 0f, 2f);
    }

    public int CurrentNumberOfTutorialCrates
    {
        get { return _currentNumberOfTutorialCrates; }
        set { _currentNumberOfTutorialCrates = value; }
    }

    public bool IsCrateOnLane()
    {
        // Destroyed crates compare equal to null in Unity, so they are pruned before counting.
        _currentSpots.RemoveAll(x => x == null);
        return (_purchasedCrate != null && _purchasedCrate.active) || _currentSpots.Count > 0;
    }

    public void GameFinished()
    {
        if (_purchasedCrate != null)
        {
            // An unopened purchased crate is credited back to the inventory before being
            // destroyed.
            CrateInventoryManager.Instance.CrateWasntUsed(1);
            Destroy(_purchasedCrate);
            _purchasedCrate = null;
        }
    }

    public void CreatePurchasedCrate()
    {
        CrateInventoryManager.Instance.CrateWasUsed();

        int spotIndex = UnityEngine.Random.Range(0, craterSpots.Length);
        // The appear effect sits at spot + (0, 4, −2), turned 180° about y, and is destroyed after
        // 0.5 s.
        GameObject gfx = (GameObject)Instantiate(crateAppearGFX, craterSpots[spotIndex].transform.position + Vector3.up - 2 * Vector3.forward + Vector3.up * 3, Quaternion.Euler(0, 180, 0));

        Destroy(gfx, 0.5f);

        // Uses the same spot as the effect; the crate itself ends up at spot + (0, 3, 0).
        _purchasedCrate = CreateCrate(UnityEngine.Random.Range(0, cratersPrefabs.Length), spotIndex);
    }

    public void CreateRandomCrater()
    {
        if (!IsCrateOnLane())
        {
            CreateRandomCrater(1);
        }
    }

    public void CreateRandomCrater(int pQuantity)
    {
        // Existing random crates are cleared first, so only a live purchased crate can block
        // spawning; the drop counter rises once per call, not once per crate.
        DestroyCurrentCraters();
        if (!IsCrateOnLane() && craterSpots.Length > 0 && cratersPrefabs.Length > 0)
        {
            RegularGameplayManager.Singleton.CrateDropped++;
            for (int i = 0; i != pQuantity; ++i)
            {
                _currentSpots.Add(CreateCrate(UnityEngine.Random.Range(0, cratersPrefabs.Length), UnityEngine.Random.Range(0, craterSpots.Length)));
            }
        }
    }

    public void DestroyCurrentCraters()
    {
        for (int i = 0; i != _currentSpots.Count; ++i)
        {
            DestroyImmediate(_currentSpots[i]);
        }
        _currentSpots.Clear();
    }

    public void GenerateTutorialCrate()
    {
        if (_currentNumberOfTutorialCrates < MAXIMUM_NUMBER_OF_TUTORIAL_CRATES)
        {
            // Always prefab 0 at spot 22, so craterSpots needs at least 23 entries; the counter
            // caps this at one crate until it is reset through the property.
            _currentSpots.Add(CreateCrate(0, CRATE_TUTORIAL_SPOT));
            _currentNumberOfTutorialCrates++;
        }
    }

    private GameObject CreateCrate(int pPrefabIndex, int pSpotIndex)
    {
        return CreateCrate(pPrefabIndex, craterSpots[pSpotIndex].transform.position);
    }

    private GameObject CreateCrate(int pPrefabIndex, Vector3 pPosition)
    {
        return (GameObject)Instantiate(cratersPrefabs[pPrefabIndex], pPosition + Vector3.up * 3, _crateRotation);
    }
}
