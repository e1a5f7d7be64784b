/*
 * Loads each prefab from Resources once under a chosen name and hands out fresh instances of it.
 * InitialAddMonster must register a name before CloneObject can clone it.
 */
using System.Collections.Generic;
using UnityEngine;

// 프리팹을 한번만 읽어두고 복제해 주는 캐쉬 (몬스터, 타워)
public class MonsterCache
{
    public Dictionary<string, GameObject> _mapPrefab = new Dictionary<string, GameObject>();   // 이름, 읽어둔 프리팹 (씬에는 없음)

    public bool InitialAddMonster(string Name, string Prefab)
    {
        // A name that is already registered returns true without loading again, even if Prefab
        // differs.
        if (_mapPrefab.ContainsKey(Name))
        {
            return true;
        }

        GameObject PrefabObj = Resources.Load(Prefab) as GameObject;
        if (null == PrefabObj)
        {
            cUtility.Error("MonsterCache:InitialAddMonster - Resources.Load(", Prefab, ") Failed!");
            return false;
        }

        _mapPrefab.Add(Name, PrefabObj);
        return true;
    }

    public GameObject CloneObject(string Name)
    {
        GameObject PrefabObj = null;
        if (!_mapPrefab.TryGetValue(Name, out PrefabObj))
        {
            cUtility.Error("MonsterCache:CloneObject - ", Name, " Not Found!");
            return null;
        }

        return Object.Instantiate(PrefabObj) as GameObject;
    }

    public void Clear()
    {
        // Drops only the cached references; clones already made stay in the scene.
        _mapPrefab.Clear();
    }
}
