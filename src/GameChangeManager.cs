using BallProject;
using UnityEngine;

/// <summary>
/// Switches between the hub and the stackball level built from the saved level index.
/// </summary>
public class GameChangeManager : MonoBehaviour
{
    public static GameChangeManager ins;

    // The hub's main object; it gives way to the stackball level and TitleUI.Open shows it again.
    public GameObject MainGameObj;

    public GameObject levelPrefab;

    // The stackball mode's root; levels are built under it.
    public Transform levelRoot;

    public GameObject currentLevel;

    private void Awake()
    {
        ins = this;
    }

    /// <summary>
    /// Replaces any built level with a new one for CurrentLevelIndex and readies the ball.
    /// </summary>
    public void SetGameScene()
    {
        if (currentLevel != null)
        {
            Destroy(currentLevel);
        }
        MainGameObj.SetActive(false);
        currentLevel = Instantiate(levelPrefab, levelRoot);
        currentLevel.name = "Level" + (GameController.CurrentLevelIndex + 1);
        currentLevel.SetActive(true);
        GameController.instance.player.SetActive(true);
    }

    /// <summary>
    /// Removes the level and leaves the stackball mode, so its next start builds a level again.
    /// </summary>
    public void DestoryLevel()
    {
        if (currentLevel != null)
        {
            Destroy(currentLevel);
            currentLevel = null;
        }
        levelRoot.gameObject.SetActive(false);
    }
}
