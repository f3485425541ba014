// Stand-in for DOTween: path kinds of DOPath (only straight lines here); not DOTween.
namespace DG.Tweening
{
    public enum PathType
    {
        Linear
    }
}
