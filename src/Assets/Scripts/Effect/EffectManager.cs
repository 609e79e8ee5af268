/*
 * Spawns effect prefabs either by EffectType, from prefabs set on this component, or by Resources
 * path. Start clears the static map and fills it from the inspector fields, so type-based Create
 * calls work only after some manager's Start has run, and a later manager's Start replaces the
 * shared entries. Path-based calls load the prefab from Resources on every call and need no
 * manager.
 */
using UnityEngine;
using System.Collections.Generic;

public class EffectManager : MonoBehaviour
{
    public enum EffectType
    {
        ShakeMainCamera,
        Hit,
        SparkGround,
        EnemyShotCircle,
        EnemyBurstBlock,
        EnemyBurst,
        EffectEnemyABColorChanger,
        EnemyCAttackShock,
        EnemyCLanding,
        EnemyCShotRing,
        EnemyCSpeedAir,
        DashGround,
        EvlevexFlush,
        Smoke,
        SmokeAround,
        Scratch2R,
        NakanoFlush,
    };

    /// <summary>
    /// Shared by every instance and by the static Create methods; Start adds each of the 17 enum
    /// values.
    /// </summary>
    static Dictionary<EffectType, GameObject> mEffects = new Dictionary<EffectType, GameObject>();
    
    public GameObject ShakeCamera;
    public GameObject EffectHit;
    public GameObject SparkGround;
    public GameObject EnemyShotCircle;
    public GameObject EnemyBurstBlock;
    public GameObject EnemyBurst;
    public GameObject EffectEnemyABColorChanger;
    public GameObject EnemyCAttackShock;
    public GameObject EnemyCLanding;
    public GameObject EnemyCShotRing;
    public GameObject EnemyCSpeedAir;
    public GameObject DashGround;
    public GameObject EvlevexFlush;
    public GameObject Smoke;
    public GameObject SmokeAround;
    public GameObject Scratch2R;
    public GameObject NakanoFlush;

    void Start()
    {
        // Clearing first keeps Add from throwing on duplicate keys when another manager runs
        // Start.
        mEffects.Clear();
        mEffects.Add(EffectType.ShakeMainCamera, ShakeCamera);
        mEffects.Add(EffectType.Hit, EffectHit);
        mEffects.Add(EffectType.SparkGround, SparkGround);
        mEffects.Add(EffectType.EnemyShotCircle, EnemyShotCircle);
        mEffects.Add(EffectType.EnemyBurstBlock, EnemyBurstBlock);
        mEffects.Add(EffectType.EnemyBurst, EnemyBurst);
        mEffects.Add(EffectType.EffectEnemyABColorChanger, EffectEnemyABColorChanger);
        mEffects.Add(EffectType.EnemyCAttackShock, EnemyCAttackShock);
        mEffects.Add(EffectType.EnemyCLanding, EnemyCLanding);
        mEffects.Add(EffectType.EnemyCShotRing, EnemyCShotRing);
        mEffects.Add(EffectType.EnemyCSpeedAir, EnemyCSpeedAir);
        mEffects.Add(EffectType.DashGround, DashGround);
        mEffects.Add(EffectType.EvlevexFlush, EvlevexFlush);
        mEffects.Add(EffectType.Smoke, Smoke);
        mEffects.Add(EffectType.SmokeAround, SmokeAround);
        mEffects.Add(EffectType.Scratch2R, Scratch2R);
        mEffects.Add(EffectType.NakanoFlush, NakanoFlush);
    }

    void Update()
    {

    }

    public static GameObject Create(EffectType iType)
    {
        // Uses the origin and the prefab's own rotation; before Start fills the map, the indexer
        // throws KeyNotFoundException.
        return Create(iType, Vector3.zero, mEffects[iType].transform.rotation);
    }
    public static GameObject Create(EffectType iType, Vector3 iPos)
    {
        return Create(iType, iPos, mEffects[iType].transform.rotation);
    }
    public static GameObject Create(EffectType iType, Vector3 iPos, Quaternion iRot)
    {
        return Instantiate(mEffects[iType], iPos, iRot) as GameObject;
    }


    public static GameObject Create(string iEffectName, Vector3 iPos)
    {
        GameObject go = Resources.Load<GameObject>(iEffectName);
        // Falls back to identity rotation for a missing path; the three-argument overload then
        // loads the asset again and reports it as missing.
        return Create(iEffectName, iPos, go ? go.transform.rotation : Quaternion.identity);
    }
    public static GameObject Create(string iEffectName, Vector3 iPos, Quaternion iRot)
    {

        GameObject go = Resources.Load<GameObject>(iEffectName);
        // A path not found under Resources is logged as an error and returns null, so callers must
        // check the result.
        if (go == null)
        {
            Debug.LogError(string.Format("{0} not found.", iEffectName));
            return null;
        }
        go = Instantiate(go, iPos, iRot) as GameObject;

        return go;
    }
}
