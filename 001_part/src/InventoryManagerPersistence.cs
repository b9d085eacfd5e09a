/*
 * Converts the inventory dictionary to and from a PlayerPrefs entry laid out as a tree: one
 * Inventory root tag holds one InventoryElement tag per item, each with Id and Amount attributes.
 * Reading tolerates a missing entry, root or element list and returns whatever it has gathered,
 * which at worst is an empty dictionary. Writing rebuilds the whole tree from the dictionary and
 * saves it under the same key.
 */
using UnityEngine;
using System.Collections.Generic;

public class InventoryManagerPersistence {
    
    const string INVENTORY_PREF_KEY = "INVENTORY_PREFERENCES_KEY_10_PIN"; // Change this whenever you need to wipe the preferences in an update
    const string INVENTORY_ROOT_ELEMENT_TAG = "Inventory";
    const string INVENTORY_ELEMENT_TAG = "InventoryElement";
    const string ID_ATTRIBUTE = "Id";
    const string AMOUNT_ATTRIBUTE = "Amount";
    
    public static Dictionary<string, int> ReadInventory() {
        Dictionary<string, int> inventory = new Dictionary<string, int>();
        if(PlayerPrefs.HasKey(INVENTORY_PREF_KEY))
        {
            FPLXML fplxml = new FPLXML();
            fplxml.LoadFromPreferences(INVENTORY_PREF_KEY);
            if(fplxml.Children.ContainsKey(INVENTORY_ROOT_ELEMENT_TAG))
            {
                BELVONIATag rootTag = fplxml.Children[INVENTORY_ROOT_ELEMENT_TAG];
                if(rootTag.ChildrenList.ContainsKey(INVENTORY_ELEMENT_TAG))
                {
                    List<BELVONIATag> list = rootTag.ChildrenList[INVENTORY_ELEMENT_TAG];
                    foreach(BELVONIATag tempTag in list)
                    {
                        string id = tempTag.GetStringAttribute(ID_ATTRIBUTE);
                        int amount = tempTag.GetIntAttribute(AMOUNT_ATTRIBUTE);
                        // Dictionary.Add throws if the stored data repeats an id.
                        inventory.Add(id, amount);
                    }
                }
                
            }
        }
        
        return inventory;
    }
    
    public static void WriteInventory(Dictionary<string, int> pInventory) {
        FPLXML fplxml = new FPLXML();
        BELVONIATag rootTag = new BELVONIATag(INVENTORY_ROOT_ELEMENT_TAG);
        List<BELVONIATag> elementTags = new List<BELVONIATag>();
        foreach(KeyValuePair<string, int> pair in pInventory) 
        {
            BELVONIATag tempTag = new BELVONIATag(INVENTORY_ELEMENT_TAG);
            tempTag.SetStringAttribute(ID_ATTRIBUTE, pair.Key);
            tempTag.SetIntAttribute(AMOUNT_ATTRIBUTE, pair.Value);
            elementTags.Add(tempTag);
        }
        // The list is stored under the same element tag name that ReadInventory looks up. An empty
        // dictionary writes a root with an empty list.
        rootTag.ChildrenList[INVENTORY_ELEMENT_TAG] = elementTags;
        fplxml.AddChild(rootTag);
        fplxml.SavePreferences(INVENTORY_PREF_KEY);
    }
}
