/*
 * Holds the panels and returns the first one with the asked panelType, or null when none has it.
 */
using UnityEngine;

public class UIManager : MonoBehaviour
{
    public static UIManager Instance;

    public BasePanel[] panels;

    private void Awake()
    {
        Instance = this;
    }

    public BasePanel GetPanel(PanelType type)
    {
        for (int i = 0; i < panels.Length; i++)
        {
            if (panels[i].panelType == type)
            {
                return panels[i];
            }
        }
        return null;
    }
}
