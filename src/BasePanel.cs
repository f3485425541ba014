using UnityEngine;

/// <summary>
/// A panel that UIManager finds by its PanelType.
/// </summary>
public class BasePanel : MonoBehaviour
{
    public PanelType panelType;

    public void OnEnter()
    {
        gameObject.SetActive(true);
    }
}
