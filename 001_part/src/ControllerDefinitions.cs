/*
 * Holds DEBUG, a compile-time flag for controller code, set to false.
 */
using UnityEngine;

public class ControllerDefinitions 
{
    public const bool DEBUG = false;
}
