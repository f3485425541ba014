namespace BallProject
{
    /// <summary>
    /// What an ISavable hands over to be saved and takes back in LoadObject.
    /// </summary>
    [System.Serializable]
    public class SavableObject
    {
    }
}
