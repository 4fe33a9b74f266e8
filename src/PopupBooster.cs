/// <summary>
/// UICanvas popup whose enable hook only calls the base implementation.
/// </summary>
public class PopupBooster: UICanvas
{
  
   
    public override void OnEnableCanvas()
    {
        base.OnEnableCanvas();
    }
}
