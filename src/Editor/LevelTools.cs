/*
 * Adds two editor menu commands that replace the selected object with a new instance of an ice
 * chunk prefab from Resources, keeping its name, parent and local position. The commands differ
 * only in which prefab they load, and both need an object to be selected.
 */
using UnityEngine;
using UnityEditor;

public class LevelTools : MonoBehaviour {

    [MenuItem("Level Tools/Create Tile")]
    public static void CreateTile()
    {
        GameObject newTile = (GameObject) Instantiate(Resources.Load("Full Ice Chunk"));
        newTile.name = Selection.activeGameObject.name;
        newTile.transform.parent = Selection.activeGameObject.transform.parent;
        newTile.transform.localScale = new Vector3(1, 0.15f, 1);
        newTile.transform.localPosition = Selection.activeGameObject.transform.localPosition;
        Transform model = newTile.transform.GetChild(0);
        // A zero scale hides the prefab's first child, which must exist or GetChild throws.
        model.localScale = Vector3.zero;
        // This comes last because every earlier step reads from the selected object.
        DestroyImmediate(Selection.activeGameObject);
    }
    [MenuItem("Level Tools/Create Half Tile")]
    public static void CreateHalfTile()
    {
        GameObject newTile = (GameObject)Instantiate(Resources.Load("Half Ice Chunk"));
        newTile.name = Selection.activeGameObject.name;
        newTile.transform.parent = Selection.activeGameObject.transform.parent;
        newTile.transform.localScale = new Vector3(1, 0.15f, 1);
        newTile.transform.localPosition = Selection.activeGameObject.transform.localPosition;
        Transform model = newTile.transform.GetChild(0);
        model.localScale = Vector3.zero;
        DestroyImmediate(Selection.activeGameObject);
    }
}
