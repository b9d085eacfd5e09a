/*
 * Static helpers for 2D UI: conversion between world, screen and touch coordinates, creation of a
 * default 2D camera and sprite materials, lookup of transforms by slash-separated paths, and
 * fit-to-size scale factors. Every touch query goes through the replaceable _screenInput, so
 * assigning ScreenInput changes the input source for all of these helpers. Path lookups split the
 * string into names and pass them to FindChildRecursively, which consumes one name per hierarchy
 * level and treats ".." as a step to the parent.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class F2UUIUtils
{
    public const char CHILDREN_SEPARATOR = '/';
    public const string PARENT_STRING = "..";
    public const string DEFAULT_SPRITE_SHADER = "Fair Play Labs/Sprite/CG";
    public const string DEFAULT_SPRITE_SHADER_PREMULTIPLIED = "Fair Play Labs/Sprite/Alpha Premultiplied CG";

    public enum HierarchyAttribute
    {
        Color,
        Visibility,
        Transform,
        Z,
    }

    public enum FitAxes
    {
        Both,
        Horizontal,
        Vertical,
    }

    public enum FitMode
    {
        FitOut,
        FitIn
    }

    private static F2UScreenInput _screenInput = new F2UScreenInput();

    public static F2UScreenInput ScreenInput
    {
        get { return _screenInput; }
        set { _screenInput = value; }
    }

    #region Functions
    public static Vector2 WorldPointToScreenPoint(Vector2 worldPoint)
    {
        return WorldPointToScreenPoint(worldPoint, Camera.main);
    }
    public static Vector2 WorldPointToScreenPoint(Vector2 worldPoint,
                                                  Camera camera)
    {
        // World y is negated before projection, so the world point (1, 2) is projected as (1, -2,
        // 0).
        return camera.WorldToScreenPoint(new Vector3(worldPoint.x, -worldPoint.y, 0));
    }

    public static Vector2 WorldSizeToScreenSize(Vector2 worldSize)
    {
        return WorldSizeToScreenSize(worldSize, Camera.main);
    }
    public static Vector2 WorldSizeToScreenSize(Vector2 worldSize,
                                                Camera camera)
    {
        // The size is projected as if it were a point, and half the screen is subtracted to get
        // the offset from the screen centre. For example, on a 1024x768 screen a projection of
        // (612, 484) gives (100, 100). Both halves use integer division.
        Vector3 sizedPixel = camera.WorldToScreenPoint(worldSize);
        return new Vector2(sizedPixel.x - (Screen.width / 2), sizedPixel.y - (Screen.height / 2));
    }

    public static Vector2 GetWorldMousePosition()
    {
        // The return value is ignored here, and the method always returns true anyway.
        CheckMainCameraSettings();

        // Touch 0 stands in for the mouse, and the z of the world point is dropped when it
        // converts to Vector2.
        return Camera.main.ScreenToWorldPoint(GetScreenMousePosition());
        
    }

    public static Vector3 GetScreenMousePosition()
    {
        return GetScreenTouchPosition(0);
    }

    public static bool IsScreenPressed()
    {
        return IsScreenTouchPressed(0);
    }

    public static bool IsScreenTouchPressed(int input)
    {
        return _screenInput.IsScreenTouchPressed(input);
    }

    public static Vector3 GetScreenTouchPosition(int input)
    {
        return _screenInput.GetScreenTouchPosition(input);
    }

    public static bool CheckMainCameraSettings()
    {
        return true;
    }

    public static void DestroyAllChildren(Transform transform)
    {
        while (transform.childCount > 0)
        {
            // DestroyImmediate removes the child at once, so childCount falls on every pass and
            // the loop ends. Passing true also allows destroying assets.
            UnityEngine.Object.DestroyImmediate(transform.GetChild(0).gameObject, true);
        }
    }

    public static Material CreateDefaultSpriteMaterial(Texture2D texture, bool premultiplied)
    {
        Shader shader = Shader.Find(premultiplied ? DEFAULT_SPRITE_SHADER_PREMULTIPLIED : DEFAULT_SPRITE_SHADER);
        return new Material(shader) { name = texture.name, mainTexture = texture };
    }

    public static Camera NewCamera2D()
    {
        if (Camera.main != null)
        {
            // The old main camera is untagged so that Camera.main refers to the new camera from
            // then on.
            Camera.main.tag = "Untagged";
        }

        GameObject cameraObject = new GameObject("F2UCamera2D");
        Camera newCamera = cameraObject.AddComponent<Camera>();

        newCamera.tag = "MainCamera";
        newCamera.transform.position = new Vector3(0, 0, -10);
        newCamera.isOrthoGraphic = true;
        // An orthographic size of 1 is half the view height, so the view spans 2 world units
        // vertically. Depth-only clearing keeps the colour drawn by earlier cameras.
        newCamera.orthographicSize = 1;
        newCamera.clearFlags = CameraClearFlags.Depth;

        return newCamera;
    }
    public static GameObject NewGameObject(string name)
    {
        return new GameObject(name) { transform = { position = Vector3.zero } };
    }

    public static F2UUIButton FindButton(string path, Transform parent)
    {
        // FindChild returns null when any name in the path is missing.
        return FindChild(path, parent).GetComponent<F2UUIButton>();
    }

    public static F2UUIAnimatedButton FindAnimatedButton(string path, Transform parent)
    {
        return FindChild(path, parent).GetComponent<F2UUIAnimatedButton>();
    }

    public static Transform FindChild(string path, Transform parent)
    {
        String[] strArray = path.Split(CHILDREN_SEPARATOR);
        return FindChildRecursively(new List<string>(strArray), parent);
    }

    public static Transform FindChildRecursively(List<string> hierarchy, Transform parent)
    {
        // Consumes the caller's list from the front and needs at least one entry. FindChild always
        // supplies one, because Split never returns an empty array.
        string name = hierarchy[0];
        hierarchy.RemoveAt(0);

        if (name != PARENT_STRING)
        {
            Transform child = parent.Find(name);
            if (child)
            {
                // For example, "panel/../button" from root R finds R/panel, steps back up to R and
                // then returns R/button.
                return (hierarchy.Count > 0) ? FindChildRecursively(hierarchy, child) : child;
            }
            else
            {
                F2ULogManager.F2ULog("Child '" + name + "' wasn't found in the parent '" + GetHierarchyName(parent) + "'.", F2ULogManager.Type.Error);
            }
        }
        else
        {
            return (hierarchy.Count > 0) ? FindChildRecursively(hierarchy, parent.parent) : parent.parent;
        }

        // Reached only after logging a missing child along with the full hierarchy path of the
        // parent.
        return null;
    }

    public static Transform FindObject(string path)
    {
        String[] strArray = path.Split(CHILDREN_SEPARATOR);
        string name = strArray[0];
        List<String> hierarchy = new List<String>(strArray);
        hierarchy.RemoveAt(0);

        // Only the first segment is found globally with GameObject.Find; the remaining segments
        // are resolved relative to it.
        return (hierarchy.Count > 0) ? FindChildRecursively(hierarchy, GameObject.Find(name).transform) : GameObject.Find(name).transform;
    }

    public static float GetFitScale(Vector2 originalSize, Vector2 fitSize, FitAxes fitAxes = FitAxes.Both, FitMode fitMode = FitMode.FitIn)
    {
        // For an original of (200, 100) and a fit of (100, 100), the ratios are 0.5 and 1. FitIn
        // takes 0.5 so the whole image fits, while FitOut takes 1 so the area is covered. A
        // single-axis fit ignores fitMode.
        float wRatio = fitSize.x / originalSize.x;
        float hRatio = fitSize.y / originalSize.y;

        float scale = 1;

        switch (fitAxes)
        {
            case FitAxes.Both:
                {
                    switch (fitMode)
                    {
                        case FitMode.FitOut:
                            {
                                scale = Mathf.Max(wRatio, hRatio);
                                break;
                            }
                        case FitMode.FitIn:
                            {
                                scale = Mathf.Min(wRatio, hRatio);
                                break;
                            }
                    }
                    break;
                }
            case FitAxes.Horizontal:
                {
                    scale = wRatio;
                    break;
                }
            case FitAxes.Vertical:
                {
                    scale = hRatio;
                    break;
                }
        }

        return scale;
    }

    public static string GetHierarchyName(Transform transform)
    {
        string name = string.Empty;

        while (transform != null)
        {
            // Names are prepended while walking up, so root A with child B and grandchild C gives
            // "A/B/C".
            name = (name != string.Empty) ? (transform.name + '/' + name) : transform.name;
            transform = transform.parent;
        }

        return name;
    }

    #endregion
}
