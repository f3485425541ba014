// Stand-in for DOTween: the getter DOTween.To reads the start value with; not DOTween.
namespace DG.Tweening.Core
{
    public delegate T DOGetter<out T>();
}
