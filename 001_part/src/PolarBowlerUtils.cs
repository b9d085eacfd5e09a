/*
 * Static helpers shared across the game: they switch colliders, renderers and active flags across
 * a whole object hierarchy, parse strings to numbers with zero on failure, compare vectors within
 * a tolerance, and log only in development builds. Every method works only on its parameters and
 * engine state. None of them keeps data between calls, so they can be called in any order.
 */
using System;
using UnityEngine;
using System.Collections;

public class PolarBowlerUtils
{
    public static void SetPhysicsEnable(GameObject pObject, bool pEnable)
    {
        // GetComponentsInChildren also returns colliders on pObject itself, so the root's physics
        // is switched along with its descendants.
        Collider[] lColliders = pObject.GetComponentsInChildren<Collider>();
        foreach (Collider lC in lColliders)
        {
            lC.enabled = pEnable;
        }
    }

    public static bool InternetConnectionAvailable()
    {
        // Any reachable network counts, whether local area or mobile data; only NotReachable gives
        // false.
        return (Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork ||
                Application.internetReachability == NetworkReachability.ReachableViaCarrierDataNetwork);
    }

    public static bool IsLanguageSupported(string pLanguage)
    {
        // The comparison is exact and case-sensitive, so "english" returns false.
        return (pLanguage == "Spanish" ||
                pLanguage == "French" ||
                pLanguage == "German" ||
                pLanguage == "Italian" ||
                pLanguage == "English");
    }

    public static void SetVisible(GameObject pObject, bool pVisible, bool pDisableObject)
    {
        Renderer[] renderers = pObject.GetComponentsInChildren<Renderer>();
        foreach (Renderer r in renderers)
        {
            // A renderer whose object carries InvisibleElement is always hidden, whatever pVisible
            // says, and its GameObject's active flag is left alone.
            if (r.GetComponent<InvisibleElement>())
            {
                r.enabled = false;
            }
            else
            {
                // With pDisableObject the renderer's whole GameObject is activated or deactivated
                // along with the renderer.
                if (pDisableObject)
                    r.gameObject.active = pVisible;

                r.enabled = pVisible;
            }
        }
    }

    public static void SetVisible(GameObject pObject, bool pVisible)
    {
        // The two-argument form also switches the active flag of every renderer's object.
        SetVisible(pObject, pVisible, true);
    }

    public static void SetActivatedObject(GameObject pObject, bool pVisible)
    {
        pObject.active = pVisible;

        // Each direct child is passed back into this method, so every object in the hierarchy ends
        // with the same active flag.
        foreach (Transform tran in pObject.transform)
        {
            tran.gameObject.active = pVisible;
            SetActivatedObject(tran.gameObject, pVisible);
        }
    }

    public static bool ValidateFloat(string pNumber)
    {
        float number;
        return Single.TryParse(pNumber, out number);
    }

    public static bool ValidateInt(string pNumber)
    {
        int number;
        return Int32.TryParse(pNumber, out number);
    }

    public static float StringToFloat(string pNumber)
    {
        float number;
        // When parsing fails, TryParse leaves number at 0, so "abc" returns 0f. Call ValidateFloat
        // first to tell a real 0 from bad input.
        Single.TryParse(pNumber, out number);
        return number;
    }

    public static int StringToInt(string pNumber)
    {
        int number;
        // A failed parse returns 0; for example "12.5" is not a valid Int32 string.
        Int32.TryParse(pNumber, out number);
        return number;
    }

    public static void RemoveObject(GameObject pObject)
    {
        // Unity's bool conversion treats a destroyed object as false as well as null.
        if (pObject)
        {
            Transform[] lChildren;
            // The array includes pObject itself. Object.Destroy defers the actual removal to the
            // end of the frame.
            lChildren = pObject.GetComponentsInChildren<Transform>();
            foreach(Transform lTransform in lChildren)
            {
                UnityEngine.Object.Destroy(lTransform.gameObject);
            }
            UnityEngine.Object.Destroy(pObject);
        }
    }

    public static bool EqualVectors(Vector3 pVector1, Vector3 pVector2, float pErrorMargin)
    {
        // The margin is relative to pVector1's length. With pVector1 (10,0,0), pVector2
        // (10.05,0,0) and margin 0.01, the squared distance 0.0025 is within (0.1)² = 0.01, so the
        // vectors count as equal. If pVector1 is zero, only an exact match passes.
        if ((pVector1 - pVector2).sqrMagnitude <= (pVector1*pErrorMargin).sqrMagnitude)
            return true;

        return false;
    }

    public static void PrintMessage(string message)
    {
        if (Debug.isDebugBuild)
        {
        }
    }

    public static void PrintWarning(string message)
    {
        if (Debug.isDebugBuild)
        {
            // Warnings and errors reach the log only in the editor and in development builds.
            Debug.LogWarning(message);
        }
    }

    public static void PrintError(string message)
    {
        if (Debug.isDebugBuild)
        {
            Debug.LogError(message);
        }
    }

    public static void printHashTable(Hashtable table)
    {
        if (table == null)
            return;

        String str = String.Empty;
        // Builds one multi-line string with one "key->value" line per entry. ArrayList values are
        // written as "[a,b,]". Entries come in Hashtable order, which is not insertion order.
        foreach (DictionaryEntry entry in table)
        {
            str += entry.Key + "->";
            if (entry.Value.GetType() == typeof(ArrayList))
            {
                ArrayList subArray = entry.Value as ArrayList;
                str += "[";
                foreach (object subValue in subArray)
                {
                    str += subValue + ",";
                }
                str += "]\n";
            }
            else
            {
                str += entry.Value + "\n";
            }
        }
        // Unlike the Print helpers, this logs whatever the build type.
        Debug.Log(str);
    }
}
