/*
 * Holds the inventory key under which purchased crates are counted.
 */
using UnityEngine;

public class InventoryKeys {
    
    public const string PURCHASED_CRATES_KEY = "PURCHASED_CRATES";
}
