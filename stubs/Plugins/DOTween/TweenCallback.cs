// Stand-in for DOTween's TweenCallback (a tween's update and completion callbacks).
namespace DG.Tweening
{
    public delegate void TweenCallback();
}
