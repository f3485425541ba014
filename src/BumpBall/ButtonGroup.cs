/*
 * Bundles a UI Button and a Text into one value-type pair.
 */
using UnityEngine.UI;
namespace BumpBall
{
    public struct ButtonGroup
    {
        public Button button;
        public Text text;
    }
}
