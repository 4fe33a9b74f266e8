using Sirenix.Serialization;
using UnityEngine;
using UnityEngine.UI;

public class PopupBooster: UICanvas
{
  
   
    public override void OnEnableCanvas()
    {
        base.OnEnableCanvas();
    }
}
