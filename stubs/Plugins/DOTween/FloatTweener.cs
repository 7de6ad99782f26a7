// Stand-in for DOTween's float tweener (TweenerCore<float, float, FloatOptions>): reads the start
// value through the getter when it starts and writes the eased value through the setter.
using DG.Tweening.Core;

namespace DG.Tweening
{
    sealed class FloatTweener : Tweener
    {
        readonly DOGetter<float> m_Getter;
        readonly DOSetter<float> m_Setter;
        readonly float m_End;
        float m_Start;

        internal FloatTweener(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
        {
            m_Getter = getter;
            m_Setter = setter;
            m_End = endValue;
            this.duration = duration;
        }

        internal override void Startup()
        {
            m_Start = m_Getter();
        }

        internal override void Apply(float easedPosition)
        {
            m_Setter(m_Start + (m_End - m_Start) * easedPosition);
        }
    }
}
