namespace lormelix
{
    /// <summary>
    /// The mode's title panel; its button starts the round with GameController.SetGame.
    /// </summary>
    public class Title : UISingleton<Title>
    {
    }
}
