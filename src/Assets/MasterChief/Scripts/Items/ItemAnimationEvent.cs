/*
 * Parameterless public methods that return this effect or item object to the GameController's
 * pooler once it has finished playing. The serialized fields are set per prefab and tell the
 * pooler which pool kind the object belongs to.
 */
using MasterChief;
using UnityEngine;

namespace Assets.MasterChief.Scripts.Items
{
    public class ItemAnimationEvent : MonoBehaviour
    {
        [SerializeField]
        private Item item;
        [SerializeField]
        private ExplosionChipType typeExplosion;
        [SerializeField]
        private ExplosionBlockerType typeExplosionBlocker;
        [SerializeField]
        private EffectType type;
        [SerializeField]
        private TypeHonor honorType;

        /// <summary>
        /// One event instance is created per component and raised again on every jelly-appear
        /// finish, so listeners must not keep it.
        /// </summary>
        private FinishEffJellyAppearEvent finishEffJelly = new FinishEffJellyAppearEvent();
        public void FinishDestroyAnimation()
        {
            Singleton<GameController>.Instance.Pooler.DestroyItem(item);
        }
        public void FinishDestroyExplosion()
        {
            Singleton<GameController>.Instance.Pooler.DestroyExplosionChipSimple(typeExplosion, gameObject);
        }
        public void FinishDestroyExplosionBlocker()
        {
            Singleton<GameController>.Instance.Pooler.DestroyExplosionBlocker(typeExplosionBlocker, gameObject);
        }
        public void FinishDestroyEffectSpwanSpecialElement()
        {
            Singleton<GameController>.Instance.Pooler.DestroyEffectSpawnElementSpecial(gameObject);
        }
        public void FinishDestroyEffectDestroyElement()
        {
            Singleton<GameController>.Instance.Pooler.DestroyEffectDestroyElement(gameObject);
        }
        public void DestroyEffectTurn()
        {
            // Hands back the parent object rather than this one, so this component must sit on a
            // child of the pooled effect root. A missing parent throws.
            Singleton<GameController>.Instance.Pooler.DestroyEffect(type, transform.parent.gameObject);
        }
        public void DestroyEffCollisionRock()
        {
            Singleton<GameController>.Instance.Pooler.DestroyEffectCollisonRock(gameObject);
        }
        public void DestroyEffAppearJelly()
        {
            Singleton<GameController>.Instance.Pooler.DestroyEffectJellyAppear(gameObject);
            // Raised only after the effect is back in the pool, so listeners run once the effect
            // is gone.
            EventManager.Instance.Raise(finishEffJelly);
        }
        public void SetDisable()
        {
            // Only deactivates the object and does not return it to any pool.
            gameObject.SetActive(false);
        }

        public void DestroyHonor()
        {
            // Like DestroyEffectTurn, this returns the parent object to the honor pool selected by
            // honorType.
            Singleton<GameController>.Instance.Pooler.DestroyEffHonor(honorType, transform.parent.gameObject);
        }

        public void PlayStarCompleted()
        {
            Singleton<AudioManager>.Instance.PlayStarCompleted();
        }
    }
}
