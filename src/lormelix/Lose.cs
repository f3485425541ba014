namespace lormelix
{
    /// <summary>
    /// The mode's lose panel; its buttons call GameController.SetGame and EndToHome.
    /// </summary>
    public class Lose : UISingleton<Lose>
    {
    }
}
