// Stand-in for DOTween's AxisConstraint (which axes a look-at tween may turn on): None leaves every axis free.
namespace DG.Tweening
{
    public enum AxisConstraint
    {
        None = 0,
    }
}
