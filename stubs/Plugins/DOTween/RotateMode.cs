// Stand-in for DOTween's RotateMode (how a rotation tween reaches its end angles).
namespace DG.Tweening
{
    public enum RotateMode
    {
        Fast,
    }
}
