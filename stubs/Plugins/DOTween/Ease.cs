// Stand-in for DOTween's Ease (the easing curves a tween can follow).
namespace DG.Tweening
{
    public enum Ease
    {
        Unset,
        Linear,
        InOutSine,
        OutQuad,
        InOutQuad,
        OutExpo,
        OutBack,
        OutBounce,
        Flash,
    }
}
