/// <summary>
/// Holds a reference to the game controller and nothing else.
/// </summary>
public class OrderController
{
    private GameController levelController;

    public OrderController(GameController levelController)
    {
        this.levelController = levelController;
    }
}
