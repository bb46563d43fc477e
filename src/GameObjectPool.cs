using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Reuses instances by prefab path: Recycle deactivates and keeps an instance, Instantiate activates a kept
/// one again (so OnEnable runs again) or else loads the prefab and instantiates it.
/// </summary>
public static class GameObjectPool {

    static Dictionary<string, Stack<GameObject>> pool = new Dictionary<string, Stack<GameObject>>();

    static Dictionary<GameObject, string> paths = new Dictionary<GameObject, string>();

    public static GameObject Instantiate(string path, Transform parent, Vector3 position) {
        GameObject go;
        Stack<GameObject> kept;
        if (pool.TryGetValue(path, out kept) && kept.Count > 0) {
            go = kept.Pop();
        } else {
            go = Object.Instantiate(Resources.Load(path)) as GameObject;
            paths[go] = path;
        }
        go.transform.parent = parent;
        go.transform.localPosition = position;
        go.SetActive(true);
        return go;
    }

    public static T Instantiate<T>(string path, Transform parent, Vector3 position) where T : Component {
        return Instantiate(path, parent, position).GetComponent<T>();
    }

    public static void Recycle(GameObject go) {
        string path;
        if (!paths.TryGetValue(go, out path)) {
            Object.Destroy(go);
            return;
        }
        go.SetActive(false);
        if (!pool.ContainsKey(path)) {
            pool[path] = new Stack<GameObject>();
        }
        pool[path].Push(go);
    }
}
