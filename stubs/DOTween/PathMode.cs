// Stand-in for DOTween: path modes of DOPath; not DOTween.
namespace DG.Tweening
{
    public enum PathMode
    {
        Full3D
    }
}
