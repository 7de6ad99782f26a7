// Stand-in for DOTween's TweenExtensions (the calls on a running tween), as the code calls them.
namespace DG.Tweening
{
    public static class TweenExtensions
    {
        /// <summary>Stops the tween where it is: it makes no more changes and runs no callback.</summary>
        public static void Kill(this Tween t)
        {
            t.playing = false;
            DOTween.Kill(t);
        }
    }
}
