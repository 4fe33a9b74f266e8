/*
 * Plays a fire booster's Spine animation. When the idle animation completes, it spawns a fire
 * explosion at its position and hands itself back to the pooler.
 */
using Spine.Unity;
using Spine;
using UnityEngine;

public class FireBooster : MonoBehaviour
{
    public SkeletonAnimation skeleton;
    [SpineAnimation] public string ANI_IDLE;
    // Start is called before the first frame update
    void Start()
    {
        if (skeleton != null)
        {
            // Without a skeleton there is no Complete handler, so OnCompleted never fires.
            skeleton.state.Complete += OnCompleted;
        }
    }
    public void OnFinishAnimation()
    {
        Singleton<GameController>.Instance.Pooler.InstanceFireExplosion(transform.position);
        Singleton<GameController>.Instance.Pooler.DestroyBoosterFire(gameObject);
    }
    public void FinshedAniClearOneSlot()
    {
        Singleton<GameController>.Instance.Pooler.DestroyClearOneSlotn(transform.parent.gameObject);
    }
    void OnCompleted(TrackEntry entry)
    {
        if (entry.animation.Name.Equals(ANI_IDLE))
        {
           OnFinishAnimation();
        }
    }
}
