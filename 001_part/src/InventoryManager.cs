/*
 * Keeps item counts in memory, keyed by id. They are loaded once from InventoryManagerPersistence
 * when the singleton is first built, and the whole dictionary is written back after every
 * successful change. Amounts must be positive. Invalid requests are logged and leave the counts
 * unchanged.
 */
using UnityEngine;
using System.Collections.Generic;

public class InventoryManager {
    Dictionary<string, int> _inventory;
    
    private static InventoryManager _instance;
    
    public static InventoryManager Instance {
        get {
            if(_instance == null) {
                _instance = new InventoryManager();
            }
            return _instance;
        }
    }
    
    public InventoryManager() {
        _inventory = InventoryManagerPersistence.ReadInventory();
    }
    
    public int AmountOfInventoryItem(string pItemId) {
        // Unknown ids read as zero.
        return _inventory.ContainsKey(pItemId) ? _inventory[pItemId] : 0;
    }
    
    public void AddInventoryItem(string pItemId, int pAmount) {
        // Zero or negative amounts are rejected with an error log.
        if(pAmount > 0) {
            if(_inventory.ContainsKey(pItemId)) {
                _inventory[pItemId] += pAmount;
                InventoryManagerPersistence.WriteInventory(_inventory);
            } else {
                _inventory.Add(pItemId, pAmount);
                InventoryManagerPersistence.WriteInventory(_inventory);
            }
        } else {
            Debug.LogError("Invalid parameter sent to AddInventoryItem. Should be > 0. Received: " + pAmount);
        }
    }
    
    public void AddInventoryItem(string pItemId) {
        AddInventoryItem(pItemId, 1);
    }
    
    public void RetrieveInventoryItem(string pItemId, int pAmount) {
        if(pAmount > 0) {
            if(_inventory.ContainsKey(pItemId)) {
                // Counts never go below zero. For example, with 3 stored, retrieving 5 changes
                // nothing and logs nothing, while retrieving 2 leaves 1.
                if(_inventory[pItemId] >= pAmount) {
                    _inventory[pItemId] -= pAmount;
                    InventoryManagerPersistence.WriteInventory(_inventory);
                }
            } else {
                Debug.LogError("Tried to retrieve unexisting item id! " + pItemId + " amount: " + pAmount);
            }
        } else {
            Debug.LogError("Invalid parameter sent to RemoveInventoryItem. Should be > 0. Received: " + pAmount); 
        }
    }
    
    public void RetrieveInventoryItem(string pItemId) {
        RetrieveInventoryItem(pItemId, 1);
    }
}
