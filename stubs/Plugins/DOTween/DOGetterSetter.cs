// Stand-in for DOTween's DOGetter/DOSetter (how DOTween.To reads and writes the tweened value).
namespace DG.Tweening.Core
{
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T pNewValue);
}
