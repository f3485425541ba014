// Stand-in for DOTween: the setter DOTween.To writes each value with; not DOTween.
namespace DG.Tweening.Core
{
    public delegate void DOSetter<in T>(T pNewValue);
}
