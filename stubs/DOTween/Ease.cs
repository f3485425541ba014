// Stand-in for DOTween: the eases the game uses; not DOTween.
namespace DG.Tweening
{
    public enum Ease
    {
        Linear,
        InQuad,
        /// <summary>DOTween's default ease.</summary>
        OutQuad,
        OutCubic,
        InQuart,
        OutQuart,
        InBack,
        OutBack
    }
}
