/*
 * Shows one pre-start booster slot and toggles whether it is selected. SetInfo reads the owned
 * count from PlayerDataManager and resets the tap counter. When a booster is owned, each click
 * alternates between selecting it and deselecting it. Selecting adds its type to
 * GameController.listPrestartBooster and saves one fewer; deselecting removes the type and saves
 * the original count. With none owned, a click opens the buy panel for this type.
 */
using UnityEngine;
using UnityEngine.UI;
using MasterChief;

public class ElementPrestartBooster : MonoBehaviour
{
    [SerializeField]
    private Button btnSelectBooster;
    [SerializeField]
    private GameObject objAddBooster;
    [SerializeField] 
    private PreStartBoosterType type;
    [SerializeField]
    private Text txtCount;
    [SerializeField]
    private GameObject objTick;
    int tapCount;
    private int count;

    private void Start()
    {
        btnSelectBooster.onClick.AddListener(OnClickBtnSelect);
    }
    public void SetInfo()
    {
        tapCount = 0;
        // Count is read only here, so the saves below alternate between count minus one and count:
        // with 3 owned, taps save 2, 3, 2.
        count = Singleton<PlayerDataManager>.Instance.GetNumberPrestartBooster((byte)type);

        // The add icon appears when count is zero or below.
        objAddBooster.SetActive(count > 0 ? false : true);
        txtCount.text = count.ToString();
        objTick.SetActive(false);
      
       
     }

    private void OnClickBtnSelect()
    {
      
        if(count > 0)
        {
            OnClickWhenHaveBooster();

        }
        else
        {
            OnClickWhenNoBooster();

        }


    }
    void OnClickWhenHaveBooster()
    {

        tapCount++;
        if (tapCount % 2 == 1)
        {
            objTick.SetActive(true);
            Singleton<GameController>.Instance.listPrestartBooster.Add(type);
            Singleton<PlayerDataManager>.Instance.SaveNumberPrestartBooster((byte)type, count - 1);

        }
  
        else
        {
            objTick.SetActive(false);
            Singleton<GameController>.Instance.listPrestartBooster.Remove(type);
            Singleton<PlayerDataManager>.Instance.SaveNumberPrestartBooster((byte)type, count);
        }
        
    }
    void OnClickWhenNoBooster()
    {
        Singleton<UIController>.Instance.ShowBuyPrestartBooster(true);
        Singleton<UIController>.Instance.buyPrestartBooster.SetInfo(type);


    }

}
