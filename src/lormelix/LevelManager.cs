using UnityEngine;

namespace lormelix
{
    public class LevelManager : MonoBehaviour
    {
        // Level prefabs; a level's width is its prefab's x scale.
        public GameObject[] levels;
        public CameraController cameraController;

        private GameObject currentLevel;

        private void Start()
        {
            SpawnNextLevel();
        }

        /// <summary>
        /// Replaces the current level with the one for GameController.LEVEL, wrapping around the
        /// list, and fits the camera to its width.
        /// </summary>
        public void SpawnNextLevel()
        {
            if (currentLevel != null)
            {
                Destroy(currentLevel);
            }
            GameObject prefab = levels[GameController.LEVEL % levels.Length];
            currentLevel = Instantiate(prefab, transform);
            cameraController.ConfigureCamera(Mathf.RoundToInt(prefab.transform.localScale.x));
        }
    }
}
