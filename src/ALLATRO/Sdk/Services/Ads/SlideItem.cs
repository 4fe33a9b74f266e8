/*
 * Fills one slide with its background sprite; when the reward is positive and AdHelper reports
 * that the bundle id's reward has not been received, it shows the coin panel with the formatted
 * amount, and otherwise it hides the panel.
 */
namespace ALLATRO.Sdk.Services.Ads
{
    using UnityEngine;
    using UnityEngine.UI;
    public class SlideItem : MonoBehaviour
    {
        public Image imageBackground;
        public GameObject panelCoin;
        public Image imageCoin;
        public Text textCoin;
        public void SetItem(string bundleId, Sprite spriteBg, Sprite spriteCoin, int reward)
        {
            imageBackground.sprite = spriteBg;
            if (reward > 0 && !AdHelper.IsReceivedReward(bundleId))
            {
                panelCoin.SetActive(true);
                textCoin.text = AdHelper.CreateMoneyText(reward);
                imageCoin.sprite = spriteCoin;
            }
            else
            {
                panelCoin.SetActive(false);
            }
        }
    }
}
