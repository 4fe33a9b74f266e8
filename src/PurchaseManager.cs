/*
 * Controls the infinite lives item: after each scene load it checks the stored infinite-lives flag
 * and, if set, creates a new item from the prefab and gives it to TimerManager. initInfinity does
 * the same on demand and also passes the state and duration to the new item.
 */
using UnityEngine;

[Singleton("PurchaseManager", true)]
public class PurchaseManager : Singleton<PurchaseManager>
{
    public GameObject itemInfinityLive = null;
    public bool isInfinity = false;
    public float infinityDuration = 21600;

    public override void Awake()
    {
        base.Awake();
        Instance.Init();
    }

    /// <summary>
    /// Unity calls this after a scene loads, so each load while the flag is on creates another item
    /// instance.
    /// </summary>
    public void OnLevelWasLoaded(int level)
    {
        checkInifinity();
    }

    // Update is called once per frame
    void Update()
    {
    }

    void checkInifinity()
    {
        if (Singleton<PlayerDataManager>.Instance.getInfinityLiveStatus() == true)
        {
            isInfinity = true;
            Singleton<PlayerDataManager>.Instance.saveInfinityLiveStatus(isInfinity);
            GameObject item = Instantiate(itemInfinityLive);
            Singleton<TimerManager>.Instance.itemInfinity = item.GetComponent<ItemInfinityLive>();
        }
    }

    public void purchase()
    {
    }

    public void initInfinity(bool isActive, float duration)
    {
        // The stored status becomes true even when isActive is false; only the item receives
        // isActive.
        isInfinity = true;
        Singleton<PlayerDataManager>.Instance.saveInfinityLiveStatus(isInfinity);
        GameObject item = Instantiate(itemInfinityLive);
        item.GetComponent<ItemInfinityLive>().set(isActive, duration);
        Singleton<TimerManager>.Instance.itemInfinity = item.GetComponent<ItemInfinityLive>();
    }

    void OnApplicationPause(bool paused)
    {
    }

    void OnApplicationQuit()
    {
    }

}
