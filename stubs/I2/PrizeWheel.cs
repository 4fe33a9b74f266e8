// Stand-in for I2 Mini Games' I2.MiniGames.PrizeWheel: spins for spinTime seconds on the engine clock, lands on a slot, then raises OnFinishSpinning.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

namespace I2.MiniGames
{
    public class PrizeWheel : MonoBehaviour
    {
        /// <summary>Relative chance of each slot; the list length is the slot count.</summary>
        public List<float> slotWeights = new List<float>();
        public float spinTime = 3f;
        /// <summary>Raised when the wheel stops (the host wires it as the inspector would).</summary>
        public UnityEvent OnFinishSpinning = new UnityEvent();

        private float timeLeft;

        public bool IsSpinning { get; private set; }
        /// <summary>The slot the current or last spin lands on.</summary>
        public int Result { get; private set; }

        /// <summary>Starts a spin that lands on <paramref name="forcedReward"/>, or on a slot drawn by weight when it is negative.</summary>
        public void StartSpinning(int forcedReward = -1)
        {
            Result = forcedReward >= 0 ? forcedReward : DrawSlot();
            timeLeft = spinTime;
            IsSpinning = true;
        }

        private int DrawSlot()
        {
            float total = 0f;
            foreach (float w in slotWeights) total += w;
            float roll = Random.value * total;
            for (int i = 0; i < slotWeights.Count; i++)
            {
                if (roll < slotWeights[i]) return i;
                roll -= slotWeights[i];
            }
            return Mathf.Max(0, slotWeights.Count - 1);
        }

        private void Update()
        {
            if (!IsSpinning) return;
            timeLeft -= Time.deltaTime;
            if (timeLeft > 0f) return;
            IsSpinning = false;
            OnFinishSpinning.Invoke();
        }
    }
}
